/*
 * Tests for building and install-version behaviour in the city game, run against live singletons
 * and real GameObjects. Each test builds its own buildings through Make, which fixes the price,
 * size, XP, happiness, power and durations behind every expected number. Built and SpeedUp drive a
 * building through its popup, the same way a player click would. Parallel runs are off because the
 * game state, settings, popups and icons are shared, so each test uses unique names and compares
 * totals before and after.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

using IXBEROEngine;
using IXBEROEngine.XmlObjects;
using SUISS.Storage;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scene and singletons are shared: each test has its own names and measures changes.
public class ScriptTests {
    /// <summary>
    /// One shared game state for every test, so tests read balances and totals relative to earlier
    /// values and never assume they start at zero.
    /// </summary>
    static CIGGameState Game = CIGGameState.Instance;

    /// <summary>
    /// Each call makes a fresh island carrying CityIsland and an achievement manager, so
    /// Achievements counts only that test's buildings. The fixed values explain the expected
    /// results: 5 XP, 50 happiness, 7 power, a 2x2 size, a level cap of 10, and 3000-second upgrade
    /// and demolition timers.
    /// </summary>
    static T Make<T>(string name, Currencies price) where T : CIGBuilding, new() {
        var island = new GameObject("island");
        island.AddComponent<CityIsland>();
        island.AddComponent<CIGAchievementManager>();
        var go = new GameObject(name);
        go.transform.parent = island.transform;
        var tile = go.AddComponent<GridTile>();
        tile.gridSizeU = tile.gridSizeV = 2;
        // Bounds centred at (1,0,3) with height 4 put the top centre at (1,2,3), which is where
        // the construction test expects the XP pling.
        go.AddComponent<Renderer>().bounds = new Bounds(new Vector3(1, 0, 3), new Vector3(2, 4, 2));
        T building = go.AddComponent<T>();
        building.initialPurchasePrice = price;
        building.constructionXP = new Currencies("XP", 5);
        building.baseHappinessValue = 50;
        building.basePowerConsumption = 7;
        building.maximumLevel = 10;
        building.upgradeDurationSeconds = building.demolishDurationSeconds = 3000;
        return building;
    }

    /// <summary>
    /// Free construction that one gold is enough to finish, leaving a building in its normal state
    /// for tests that need a finished building.
    /// </summary>
    static T Built<T>(string name) where T : CIGBuilding, new() {
        T building = Make<T>(name, Currencies.Zero);
        building.StartConstruction();
        SpeedUp(building, 1);
        return building;
    }

    static BuildingPopupState Click(CIGBuilding building) {
        building.gameObject.SendMessage("OnMouseUpAsButton");
        // The popup the click opened is expected at index 0 of the shared popup list.
        return (BuildingPopupState)PopupManager.Instance.Popups[0];
    }

    static void SpeedUp(CIGBuilding building, int gold) {
        // The balance is set to exactly this much gold, so callers can check whether the speedup
        // was affordable and how much gold is left.
        Game.Balance = new Currencies("Gold", gold);
        Click(building).OnSpeedupClicked(true);
        // Update is sent by hand so the building handles the finished timer before the test reads
        // its state.
        building.gameObject.SendMessage("Update");
    }

    static CIGAchievementManager Achievements(CIGBuilding building) => CityIsland.Current(building).GetComponent<CIGAchievementManager>();

    static string Info(CIGBuilding building) => building.InfoText(out _, out _);

    [Fact]
    public void InstallVersionIsStoredOnceARun() {
        var data = Storage.Get(StorageLifecycle.Forever).GetDictionary(InstallVersion.StorageKey);
        data[InstallVersion.InstallVersionNameKey] = "0.9";
        InstallVersion.Initialise(false);
        Assert.Equal((-1, "?"), (InstallVersion.InstallBuild, InstallVersion.InstallVersionName));
        // Clears the private static flag so the next Initialise call does not return early and
        // runs the storage logic again.
        typeof(InstallVersion).GetField("_initialised", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        InstallVersion.Initialise(true);
        data.Remove(InstallVersion.InstallVersionNameKey);
        // With the stored name removed, the build is expected to become the current
        // VersionNames.Build, while the name still reads "?".
        InstallVersion.Initialise(false);
        Assert.Equal((VersionNames.Build, "?"), (InstallVersion.InstallBuild, InstallVersion.InstallVersionName));
    }

    [Fact]
    public void PriceSwitchesToGoldAtTheBuildLimitElseAddsTheGoldPenalty() {
        var statue = Make<CIGDecoration>("price_statue", new Currencies("Cash", 900));
        var dam = Make<CIGHydroStation>("price_dam", new Currencies("Cash", 100000));
        var tower = Make<CIGDecoration>("price_tower", new Currencies("Gold", 10));
        // A limit of one means the single construction below reaches the limit for the statue and
        // the dam.
        statue.maxFacilities = dam.maxFacilities = 1;
        statue.StartConstruction();
        dam.StartConstruction();
        tower.StartConstruction();
        Assert.Equal(new[] { "Gold" }, statue.PurchasePrice.Names);
        // The expected gold prices are 14 for the statue at its limit, 4 for the dam and 12 for
        // the tower, whose base price was 10 gold.
        Assert.Equal((14, 4, 12), (statue.PurchasePrice.GetValue("Gold"), dam.PurchasePrice.GetValue("Gold"), tower.PurchasePrice.GetValue("Gold")));
    }

    [Fact]
    public void AvailabilityFollowsLevelAndChristmas() {
        var market = Make<CIGDecoration>("christmas_market", Currencies.Zero);
        market.unlockLevel = 4;
        Game.Level = 3;
        CIGSettings.Instance.IsChristmas = false;
        Assert.False(market.IsUnlocked || market.IsBuildable());
        Game.Level = 4;
        CIGSettings.Instance.IsChristmas = true;
        Assert.True(market.IsUnlocked && market.IsBuildable());
    }

    [Fact]
    public void ConstructionEarnsXPAndFinishingAddsToTheTotals() {
        var park = Make<CIGDecoration>("construction_park", Currencies.Zero);
        Game.Balance = Currencies.Zero;
        park.Tile.SetStatus(GridTile.Status.Preview);
        park.StartConstruction();
        Assert.Equal(5, Game.Balance.GetValue("XP"));
        // The pling shows the 5 construction XP and appears above the renderer bounds.
        Assert.Equal((CIGEnums.PlingType.XP, "5", new Vector3(1, 2, 3)), IconManager.Instance.Plings[^1]);
        Assert.Equal(1, Achievements(park).Buildings.Count);
        int happiness = Game.Happiness, consumption = Game.PowerConsumption;
        SpeedUp(park, 1);
        Assert.Equal(HappinessBuilding.UpgradeIconKey, GridTileIcon.Instance(park).ShownKey);
        Assert.Equal((happiness + 50, consumption + 7), (Game.Happiness, Game.PowerConsumption));
    }

    [Fact]
    public void UpgradeSpendsFirstAndCountsTheLevels() {
        var cafe = Built<CIGDecoration>("upgrade_cafe");
        cafe.initialPurchasePrice = new Currencies("Gold", 3);
        Game.Balance = new Currencies("Cash", 10000);
        // The cafe's price is 3 gold, and 10000 cash alone does not pay for the upgrade, so no
        // upgrade starts.
        Assert.False(cafe.StartUpgrade() || cafe.IsUpgrading);
        Game.Balance += new Currencies("Gold", 1);
        Assert.True(cafe.StartUpgrade());
        // After one more gold the upgrade succeeds and leaves both cash and gold at zero.
        Assert.Equal(0, Game.Balance.GetValue("Cash") + Game.Balance.GetValue("Gold"));
        while (cafe.CurrentLevel < 10) {
            SpeedUp(cafe, 2);
            Game.Balance = new Currencies("Cash", 99999);
            cafe.StartUpgrade();
        }
        // The cafe goes from level 1 to level 10 in nine upgrades, and only the last one counts
        // toward the level-10 achievement.
        Assert.Equal((9, 1), (Achievements(cafe).Upgrades.Count, Achievements(cafe).Upgrades_Level10.Count));
    }

    [Fact]
    public void SpeedupPricesFollowTheTimeLeftAndThePopupPays() {
        var fair = Make<CIGDecoration>("speedup_fair", Currencies.Zero);
        fair.constructionDurationSeconds = 900;
        fair.StartConstruction();
        // A 900-second build is expected to cost 750 cash or 1 gold, and a 7200-second build 2000
        // cash or 3 gold.
        Assert.Equal((750, 1), (fair.SpeedupCostCash, fair.SpeedupCostGold));
        fair.constructionDurationSeconds = 7200;
        fair.StartConstruction();
        Assert.Equal((2000, 3), (fair.SpeedupCostCash, fair.SpeedupCostGold));
        SpeedUp(fair, 2);
        // Two gold is less than the 3-gold cost, so construction keeps running.
        Assert.True(fair.ConstructionTimeLeft > 0);
        SpeedUp(fair, 5);
        // Five gold minus 3 leaves 2. The speedup count is 1 because the failed attempt is not
        // counted.
        Assert.Equal((2, BuildingState.Normal, 1), (Game.Balance.GetValue("Gold"), fair.State, Achievements(fair).Speedups.Count));
    }

    [Fact]
    public void DemolitionTakesTheBuildingOut() {
        var mill = Built<CIGDecoration>("demolish_mill");
        int happiness = Game.Happiness, needed = Game.PowerNeeded;
        mill.StartDemolish();
        // The demolition text reads just under the 3000 seconds set in Make.
        Assert.Equal("Demolition time left: 49m 59s", Info(mill));
        SpeedUp(mill, 2);
        // Demolition removes the 50 happiness and 7 power need, and no building of this name is
        // left.
        Assert.Equal((happiness - 50, needed - 7, 0), (Game.Happiness, Game.PowerNeeded, CIGGameStats.Instance.NumberOf("demolish_mill")));
    }

    [Fact]
    public void InfoTextFollowsTheState() {
        var garden = Make<CIGDecoration>("info_garden", new Currencies("Cash", 1200));
        Assert.Equal("Price: 1,200 cash\nSize: 2x2\nExperience: 5 XP\n50 happiness", Info(garden));
        garden.constructionDurationSeconds = 3700;
        garden.StartConstruction();
        Assert.Equal("Construction time left: 1h 1m", Info(garden));
        SpeedUp(garden, 2);
        Assert.Equal("50 happiness", Info(garden));
        Game.Balance = new Currencies("Cash", 9999);
        garden.StartUpgrade();
        Assert.Equal("Upgrading to level 2\nUpgrade time left: 49m 59s", Info(garden));
    }

    [Fact]
    public void ClickOpensThePopupAndTakesTheUpgradeIcon() {
        var pond = Built<CIGDecoration>("click_pond");
        Assert.Same(pond, Click(pond).Building);
        // Opening the popup removes the upgrade icon from the tile.
        Assert.Null(GridTileIcon.Instance(pond).ShownKey);
    }

    [Fact]
    public void MovingArrowShowsWhileMoved() {
        var arch = Built<CIGDecoration>("arrow_arch");
        arch.Tile.SetStatus(GridTile.Status.Moving);
        Assert.Equal(CIGBuilding.MovingArrowIconKey, GridTileIcon.Instance(arch).ShownKey);
        arch.Tile.SetStatus(GridTile.Status.Placed);
        Assert.Equal(HappinessBuilding.UpgradeIconKey, GridTileIcon.Instance(arch).ShownKey);
    }

    [Fact]
    public void BuiltHydroStationsCoverTheConsumption() {
        var station = Make<CIGHydroStation>("power_station", Currencies.Zero);
        station.power = 1000;
        station.StartConstruction();
        int shortage = station.GetGlobalPowerShortage();
        SpeedUp(station, 1);
        // The finished station adds 1000 power but also consumes its own 7, so the shortage drops
        // by 993.
        Assert.Equal(shortage + 7 - 1000, station.GetGlobalPowerShortage());
        Assert.EndsWith("\nProduces 1000 power", Info(station));
    }
}
