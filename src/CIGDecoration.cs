/*
 * Decoration building whose capped gold price comes from its happiness value, and whose info text
 * reports happiness points.
 */
using System;

using IXBERO.Core;
using IXBEROEngine;

public class CIGDecoration : CIGBuilding
{
    protected override decimal MaxFacilitiesConstructionGold {
        get {
            CIGVariables variables = CIGVariables.Instance;
            // Gold equivalent of buying the happiness in cash, at least 1, plus 4.
            return 4 + Math.Max(1, variables.TranslateCashToGold(variables.HappinessCostCash * baseHappinessValue));
        }
    }

    public override string InfoText(out bool requireRefresh, out bool canSpeedup) {
        if (this.state == BuildingState.NotPlaced) {
            string result = base.InfoText(out requireRefresh, out canSpeedup);
            result += "\n" + string.Format(Localization.Get("happiness_points"), baseHappinessValue);
            return result;
        } else if (this.state == BuildingState.Normal && !this.IsUpgrading) {
            requireRefresh = canSpeedup = false;
            return string.Format(Localization.Get("happiness_points"), Happiness);
        } else {
            return base.InfoText(out requireRefresh, out canSpeedup);
        }
    }
}
