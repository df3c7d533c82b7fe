public class CIGSettings {
    public static readonly CIGSettings Instance = new();

    public bool IsChristmas;
}
