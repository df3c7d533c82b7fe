using IXBEROEngine;
using IXBEROEngine.XmlObjects;

public class BuildingPopupState : State {
    public CIGBuilding Building;

    public void OnSpeedupClicked(bool payInGold) {
        Currencies cost = payInGold ? new Currencies("Gold", Building.SpeedupCostGold) : new Currencies("Cash", Building.SpeedupCostCash);
        CIGGameState.Instance.SpendCurrencies(cost, false, (success, spent) => {
            if (success) {
                Building.Speedup();
            }
        });
    }
}
