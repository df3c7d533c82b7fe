public static class CIGEnums {
    public enum PlingType { XP }
}
