using System;

using IXBERO.Core;
using IXBEROEngine;

public class CIGSpecialPowerBuilding : CIGBuilding {
    public int power;

    protected override decimal MaxFacilitiesConstructionGold {
        get { return Math.Max(1, CIGVariables.Instance.TranslateCashToGold(initialPurchasePrice.GetValue("Cash"))); }
    }

    protected string InfoText(string description, out bool requireRefresh, out bool canSpeedup) {
        if (this.state == BuildingState.Normal && !this.IsUpgrading) {
            requireRefresh = canSpeedup = false;
            return description + "\n" + string.Format(Localization.Get("power_production"), power);
        }
        return description + "\n" + base.InfoText(out requireRefresh, out canSpeedup);
    }
}
