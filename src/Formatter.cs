using System.Globalization;

public class Formatter {
    public static readonly Formatter Instance = new();

    public string GameCurrency(decimal value) {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }
}
