/*
 * Hydro station whose info text is the base special-power text with a localized description added.
 */
using IXBERO.Core;
using IXBEROEngine;
using IXBEROEngine.XmlObjects;

public class CIGHydroStation : CIGSpecialPowerBuilding
{
    public override string InfoText(out bool requireRefresh, out bool canSpeedup) {
        return InfoText(Localization.Get("hydrostation_description"), out requireRefresh, out canSpeedup);
    }
}
