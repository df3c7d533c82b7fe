using System.Linq;

using IXBERO.Core;
using IXBEROEngine.XmlObjects;

public static class CIGUtilities {
    public static string LocalizedString(Currencies currencies) {
        return string.Join(", ", currencies.Names.Select(name => string.Format(Localization.Get(name), Formatter.Instance.GameCurrency(currencies.GetValue(name)))));
    }
}
