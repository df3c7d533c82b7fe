// Plays the engine's part: makes the scene, loads (with an argument, as an update of an older
// install), then acts as player and engine, printing what the scripts report.
using System;
using System.Linq;
using UnityEngine;

using IXBEROEngine;
using IXBEROEngine.XmlObjects;

InstallVersion.Initialise(args.Length == 0);
InstallVersion.Initialise(true);
Console.WriteLine("Install version: " + InstallVersion.InstallVersionName + " (" + InstallVersion.InstallBuild + ")");

GameObject island = new GameObject("island");
island.AddComponent<CityIsland>();
CIGAchievementManager achievements = island.AddComponent<CIGAchievementManager>();
CIGGameState game = CIGGameState.Instance;
game.Balance = new Currencies("Cash", 60000) + new Currencies("Gold", 40);

T Make<T>(string name, int size, Currencies price, int happiness, int power, int maxFacilities) where T : CIGBuilding, new() {
    GameObject go = new GameObject(name);
    go.transform.parent = island.transform;
    GridTile tile = go.AddComponent<GridTile>();
    tile.gridSizeU = tile.gridSizeV = size;
    go.AddComponent<Renderer>().bounds = new Bounds(new Vector3(size, 1, size), new Vector3(size, 2, size));
    T building = go.AddComponent<T>();
    building.initialPurchasePrice = price;
    building.baseHappinessValue = happiness;
    building.basePowerConsumption = power;
    building.maxFacilities = maxFacilities;
    building.maximumLevel = 10;
    building.constructionXP = new Currencies("XP", 10 * size);
    building.constructionDurationSeconds = 90;
    building.upgradeDurationSeconds = 600;
    building.demolishDurationSeconds = 4000;
    return building;
}
void Print(string what, object value) => Console.WriteLine(what + ": " + value);
void Info(CIGBuilding building) => Print(building.name + " info", building.InfoText(out _, out _).Replace("\n", " | "));
void Icon(CIGBuilding building) => Print(building.name + " icon", GridTileIcon.Instance(building).ShownKey ?? "none");
void Totals(CIGBuilding building) => Console.WriteLine("City: happiness " + game.Happiness + ", power " + game.Power + ", consumed "
    + game.PowerConsumption + ", needed " + game.PowerNeeded + ", shortage " + building.GetGlobalPowerShortage() + "; balance " + CIGUtilities.LocalizedString(game.Balance));
BuildingPopupState Click(CIGBuilding building) {
    building.gameObject.SendMessage("OnMouseUpAsButton");
    return (BuildingPopupState)PopupManager.Instance.Popups[0];
}
void SpeedUp(CIGBuilding building, bool payInGold) {
    Print(building.name + " speedup", building.SpeedupCostCash + " cash or " + building.SpeedupCostGold + " gold");
    Click(building).OnSpeedupClicked(payInGold);
    building.gameObject.SendMessage("Update");
}
CIGDecoration Fountain() => Make<CIGDecoration>("fountain", 2, new Currencies("Cash", 8000), 20, 15, 1);
CIGHydroStation HydroStation() {
    CIGHydroStation hydro = Make<CIGHydroStation>("hydro_station", 3, new Currencies("Gold", 10), 0, 0, 0);
    hydro.unlockLevel = 3;
    hydro.power = 40;
    return hydro;
}

CIGDecoration fountain = Fountain();
CIGHydroStation hydro = HydroStation();
CIGDecoration market = Make<CIGDecoration>("christmas_market", 1, new Currencies("Cash", 500), 0, 0, 0);

Print("hydro_station unlocked at level 1", hydro.IsUnlocked);
game.Level = 3;
Print("hydro_station unlocked at level 3", hydro.IsUnlocked);
Print("christmas_market buildable", market.IsBuildable());
CIGSettings.Instance.IsChristmas = true;
Print("christmas_market buildable at Christmas", market.IsBuildable());
Info(fountain);
Info(hydro);

fountain.Tile.SetStatus(GridTile.Status.Preview);
Icon(fountain);
game.SpendCurrencies(fountain.PurchasePrice, false, (paid, spent) => fountain.StartConstruction());
Info(fountain);
SpeedUp(fountain, true);
Icon(fountain);
fountain.Tile.SetStatus(GridTile.Status.Placed);
Info(fountain);
Totals(fountain);

game.SpendCurrencies(hydro.PurchasePrice, false, (paid, spent) => hydro.StartConstruction());
Info(hydro);
SpeedUp(hydro, false);
Info(hydro);
Totals(hydro);
Print("Second fountain's price", CIGUtilities.LocalizedString(Fountain().PurchasePrice));
Print("Second hydro_station's price", CIGUtilities.LocalizedString(HydroStation().PurchasePrice));

fountain.Tile.SetStatus(GridTile.Status.Moving);
Icon(fountain);
fountain.Tile.SetStatus(GridTile.Status.Placed);
Icon(fountain);
Print("Popup for", Click(fountain).Building.name);
Icon(fountain);
Print("Upgrade cost", CIGUtilities.LocalizedString(fountain.UpgradeCost));
fountain.StartUpgrade();
Info(fountain);
do {
    SpeedUp(fountain, true);
} while (fountain.StartUpgrade());
Print("fountain level", fountain.CurrentLevel);

fountain.StartDemolish();
Info(fountain);
SpeedUp(fountain, false);
Print("Fountains in the city", CIGGameStats.Instance.NumberOf("fountain"));
Totals(hydro);

Print("Plings", string.Join(", ", IconManager.Instance.Plings.Select(p => p.Type + " " + p.Text + " at " + p.Position)));
Console.WriteLine("Achievements: buildings " + achievements.Buildings.Count + ", speedups " + achievements.Speedups.Count
    + ", upgrades " + achievements.Upgrades.Count + ", upgrades to level 10 " + achievements.Upgrades_Level10.Count);
