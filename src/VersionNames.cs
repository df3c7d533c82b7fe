public static class VersionNames {
    public const string Name = "1.0.0";
    public const int Build = 100;
}
