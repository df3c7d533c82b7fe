/*
 * Base behaviour shared by buildable city buildings: purchase, upgrade and speedup prices, unlock
 * rules, info text, achievement counting and the moving-arrow icon. Prices read global state each
 * time they are requested: the count of buildings with the same name, the player level and the
 * hourly cash profit. Changes to a building's happiness, power consumed and power needed are
 * passed on as deltas to the global game state, so the city totals stay in step. Upgrades spend
 * currency first and only start once the spend callback reports success.
 */
using System;
using UnityEngine;

using IXBERO.Core;
using IXBEROEngine;
using IXBEROEngine.XmlObjects;

public abstract class CIGBuilding : HappinessBuilding {

    public const string MovingArrowIconKey = "MovingArrow";
    public const int MovingArrowIconPriority = 1010;

    public GameObject movingArrowPrefab;

    public Currencies constructionXP;
    public int unlockLevel;
    public int maxFacilities;

    public int buildMenuOrdering;

    /// <summary>
    /// Past the facility cap the price becomes a fixed gold amount. Uncapped buildings that cost
    /// gold get a surcharge for each copy already built, e.g. base 10 gold, penalty 2 and 3 owned
    /// gives 16 gold. A capped building under its cap keeps the base price.
    /// </summary>
    public override Currencies PurchasePrice {
        get {
            Currencies price = base.PurchasePrice;

            if (this.maxFacilities > 0) {
                int totalAmount = CIGGameStats.Instance.NumberOf(name);
                if (totalAmount >= maxFacilities) {
                    // Floors the gold amount, so the price is never fractional.
                    price = new Currencies("Gold", Math.Floor(this.MaxFacilitiesConstructionGold));
                }
            } else if (price.ContainsPositive("Gold")) {
                int totalAmount = CIGGameStats.Instance.NumberOf(name);
                decimal goldPenalty = ConstructionCostGoldPenalty * totalAmount;
                price += new Currencies("Gold", goldPenalty);
            }

            return price;
        }
    }

    /// <summary>
    /// Gold price used once the number built reaches maxFacilities; PurchasePrice floors it.
    /// </summary>
    protected abstract decimal MaxFacilitiesConstructionGold { get; }

    /// <summary>
    /// Needs both the base unlock and a player level of at least unlockLevel.
    /// </summary>
    public override bool IsUnlocked {
        get {
            if (!base.IsUnlocked) {
                return false;
            }

            return (unlockLevel <= CIGGameState.Instance.Level);
        }
    }

    /// <summary>
    /// Scales the initial price by how far along the levels the next upgrade is. A gold price is
    /// converted at 25000 cash per gold. E.g. 1000 cash, CurrentLevel 2, maximumLevel 10 gives
    /// ceil(1000*3/10) = 300 cash.
    /// </summary>
    public override Currencies UpgradeCost {
        get {
            decimal result;

            if (initialPurchasePrice.ContainsApproximate("Cash")) {
                result = initialPurchasePrice.GetValue("Cash");
            } else {
                result = initialPurchasePrice.GetValue("Gold") * 25000;
            }

            result *= CurrentLevel + 1;
            result /= maximumLevel;

            result = Math.Ceiling(result);

            return new Currencies("Cash", result);
        }
    }
    
    /// <summary>
    /// The added 1 makes up for the cast dropping fractional seconds. Returns 0 when nothing is in
    /// progress.
    /// </summary>
    private long GetSecondsLeft() {
        if (this.state == BuildingState.Constructing) {
            return 1+(long)this.ConstructionTimeLeft;
        } else if (this.IsUpgrading) {
            return 1+(long)this.UpgradeTimeLeft;
        } else if (this.state == BuildingState.Demolishing) {
            return 1+(long)this.DemolishTimeLeft;
        }
        return 0;
    }

    /// <summary>
    /// Charges a tenth of the hourly profit for each hour left. Profit is floored at 10000, time at
    /// 60 s and the result at 750. E.g. 36000 profit with 3600 s left gives 3600 cash, while 60 s
    /// at the floor profit gives 17, raised to 750.
    /// </summary>
    public virtual decimal SpeedupCostCash {
        get {
            decimal baseCash = Math.Max(10000, CIGGameState.Instance.CalculateProfitPerHour().GetValue("Cash"));
            long seconds = Math.Max(60, GetSecondsLeft());
            return Math.Max(750, Math.Ceiling(baseCash * seconds / 3600 / 10));
        }
    }

    public virtual decimal SpeedupCostGold {
        get {
            long seconds = GetSecondsLeft();
            // Decimal division, so partial minutes round up rather than being truncated.
            decimal minutes = Math.Ceiling(seconds / 60M);
            if (minutes <= 15) {
                return 1;
            }
            // E.g. 120 minutes gives floor(1 + 2.4) = 3 gold.
            return Math.Floor(1 + (minutes / 50));
        }
    }

    public virtual Currencies SpeedupProfit {
        get { return Currencies.Zero; }
    }

    private GameObject prefab;
    /// <summary>
    /// Lazily caches this building's own GameObject.
    /// </summary>
    public GameObject Prefab {
        get {
            if (prefab == null) {
                prefab = gameObject;
            }
            return prefab;
        }
    }

    public virtual bool IsBuildable() {
        // These two names are buildable only while the Christmas setting is on.
        return CIGSettings.Instance.IsChristmas || (CachedName != "christmas_market" && CachedName != "reindeer_ride_center");
    }

    /// <summary>
    /// Places the icon at the top-centre of the renderer's bounds, so a Renderer component must be
    /// present.
    /// </summary>
    protected void ShowIcon(CIGEnums.PlingType type, string value) {
        Renderer r = GetComponent<Renderer>();
        Vector3 position = r.bounds.center;
        position.y = r.bounds.max.y;

        IconManager.Instance.Show(type, value, position);
    }

    protected void ShowIcon(CIGEnums.PlingType type, string value1, string value2) {
        Renderer r = GetComponent<Renderer>();
        Vector3 position = r.bounds.center;
        position.y = r.bounds.max.y;
        
        IconManager.Instance.Show(type, value1, value2, position);
    }

    protected virtual decimal ConstructionCostGoldPenalty {
        get { return CIGVariables.Instance.ConstructionCostGoldPenalty; }
    }

    protected override void OnConstructionStarted()
    {
        base.OnConstructionStarted();

        // Construction XP is granted when building starts, not when it finishes.
        if (this.constructionXP.ContainsPositive("XP"))
        {
            CIGGameState.Instance.EarnCurrencies(this.constructionXP);
            this.ShowIcon(CIGEnums.PlingType.XP, Formatter.Instance.GameCurrency(this.constructionXP.GetValue("XP")));
        }

        // Only non-activatable buildings with a footprint larger than one tile count toward the
        // buildings achievement.
        if (!activatable && (Tile.gridSizeU * Tile.gridSizeV) > 1) {
            CityIsland.Current(this).GetComponent<CIGAchievementManager>().Buildings.Add(1);
        }
    }

    protected override void OnConstructionCompleted()
    {
        base.OnConstructionCompleted();
        HideMovingArrow();
    }

    public override int GetGlobalPowerShortage()
    {
        // Positive when the city consumes more power than it produces.
        return CIGGameState.Instance.PowerConsumption - CIGGameState.Instance.Power;
    }
    
    public override string InfoText(out bool requireRefresh, out bool canSpeedup) {
        // Upgrading is checked before the state checks, so an upgrading building always shows
        // upgrade progress.
        if (this.IsUpgrading) { 
            double secondsLeft = this.UpgradeTimeLeft;
            requireRefresh = canSpeedup = true;

            string upgradeString = string.Format(Localization.Get("upgrading_to_level"), CurrentLevel + 1);
            upgradeString += "\n" + string.Format(Localization.Get("upgrade_time_left"), Extensions.TimeLeftString(secondsLeft));
            return upgradeString;
        } else if (this.state == BuildingState.Constructing) {
            double secondsLeft = this.ConstructionTimeLeft;
            requireRefresh = canSpeedup = true;

            string buildString = string.Format(Localization.Get("construction_time_left"), Extensions.TimeLeftString(secondsLeft));
            return buildString;
        } else if (this.state == BuildingState.Demolishing) {
            double secondsLeft = this.DemolishTimeLeft;
            requireRefresh = canSpeedup = true;

            string buildString = string.Format(Localization.Get("destroy_time_left"), Extensions.TimeLeftString(secondsLeft));
            return buildString;
        } else if (this.state == BuildingState.NotPlaced) {
            requireRefresh = canSpeedup = false;
            string result = Localization.Get("price") + ": " + CIGUtilities.LocalizedString(PurchasePrice);

            GridTile tile = GetComponent<GridTile>();
            if (tile != null) {
                result += "\n" + Localization.Get("size") + ": " + tile.gridSizeU + "x" + tile.gridSizeV;
            }
            
            result += "\n" + Localization.Get("experience") + ": " + CIGUtilities.LocalizedString(constructionXP);
            return result;
        } else {
            return base.InfoText(out requireRefresh, out canSpeedup);
        }
    }
    
    protected override void ClickHandler(GameObject target) {
        PopupManager.Instance.RequestFirstPopup<BuildingPopupState>(
            (State state) =>
        {
            ((BuildingPopupState) state).Building = this;
        });
    }

    protected override void OnSpeedupPurchased() {
        CityIsland.Current(this).GetComponent<CIGAchievementManager>().Speedups.Add(1);
        base.OnSpeedupPurchased();
    }

    public override bool StartUpgrade() {
        // The cost is read before spending so the amount charged matches the one checked.
        Currencies cost = UpgradeCost;

        if (CanUpgrade) {
            // Returns the result of SpendCurrencies. The upgrade itself starts only in the
            // callback, and only if the spend succeeded.
            return CIGGameState.Instance.SpendCurrencies(cost, true, (success, spent) =>
            {
                if (success) {
                    base.StartUpgrade();
                }
            });
        }
        
        return false;
    }

    protected override void OnUpgradeStarted() {
        CityIsland.Current(this).GetComponent<CIGAchievementManager>().Upgrades.Add(1);
        base.OnUpgradeStarted();
    }

    protected override void OnUpgradeCompleted(double upgradedTime)
    {
        base.OnUpgradeCompleted(upgradedTime);

        // Fires only when the tenth level is reached.
        if (this.CurrentLevel == 10)
        {
            CityIsland.Current(this).GetComponent<CIGAchievementManager>().Upgrades_Level10.Add(1);
        }
    }

    public override int Happiness
    {
        get { return base.Happiness; }
        protected set
        {
            // Only the change is forwarded, so the global happiness total stays equal to the sum
            // over buildings. The same pattern is used for PowerConsumed and PowerNeeded below.
            int delta = value - base.Happiness;
            base.Happiness = value;

            if (delta != 0)
            {
                CIGGameState.Instance.AddHappiness(delta);
            }
        }
    }

    public override int PowerConsumed
    {
        get { return base.PowerConsumed; }
        protected set
        {
            int delta = value - base.PowerConsumed;
            base.PowerConsumed = value;

            if (delta != 0)
            {
                CIGGameState.Instance.AddPowerConsumption(delta);
            }
        }
    }

    public override int PowerNeeded
    {
        get { return base.PowerNeeded; }
        protected set
        {
            int delta = value - base.PowerNeeded;
            base.PowerNeeded = value;

            if (delta != 0)
            {
                CIGGameState.Instance.AddPowerNeeded(delta);
            }
        }
    }

    protected override void OnUpgradeIconClicked(GameObject go) {
        base.OnUpgradeIconClicked(go);
        // An upgrade icon click also opens the building popup.
        ClickHandler(go);
    }

    public void ShowMovingArrow() {
        GridTileIcon.Instance(this).SetIcon(MovingArrowIconKey, movingArrowPrefab, MovingArrowIconPriority);
    }

    public void HideMovingArrow() {
        GridTileIcon.Instance(this).RemoveIcon(MovingArrowIconKey);
    }

    protected override void OnGridTileStatusChanged(GridTile.Status oldStatus) {
        base.OnGridTileStatusChanged(oldStatus);
        
        // update moving arrow icon
        if (this.Tile.status == GridTile.Status.Moving || this.Tile.status == GridTile.Status.Preview) {
            ShowMovingArrow();
        } else if (oldStatus == GridTile.Status.Moving || oldStatus == GridTile.Status.Preview) {
            HideMovingArrow();
        }
    }
}
