using System;
using UnityEngine;

using IXBEROEngine.XmlObjects;

namespace IXBEROEngine {
    public abstract class HappinessBuilding : MonoBehaviour {

        public const string UpgradeIconKey = "Upgrade";
        public const int UpgradeIconPriority = 100;

        public Currencies initialPurchasePrice;
        public int baseHappinessValue;
        public int basePowerConsumption;
        public int maximumLevel;
        public bool activatable;
        public double constructionDurationSeconds, upgradeDurationSeconds, demolishDurationSeconds;
        public GameObject upgradeIconPrefab;

        protected BuildingState state = BuildingState.NotPlaced;
        private DateTime timerEnd;

        public BuildingState State { get { return state; } }
        public int CurrentLevel { get; private set; } = 1;
        public bool IsUpgrading { get; private set; }
        public bool CanUpgrade { get { return state == BuildingState.Normal && !IsUpgrading && CurrentLevel < maximumLevel; } }
        public string CachedName { get { return name; } }
        public GridTile Tile { get { return GetComponent<GridTile>(); } }

        public virtual Currencies PurchasePrice { get { return initialPurchasePrice; } }
        public virtual bool IsUnlocked { get { return true; } }
        public abstract Currencies UpgradeCost { get; }
        public abstract int GetGlobalPowerShortage();

        public virtual int Happiness { get; protected set; }
        public virtual int PowerConsumed { get; protected set; }
        public virtual int PowerNeeded { get; protected set; }

        private double TimeLeft { get { return Math.Max(0, (timerEnd - DateTime.UtcNow).TotalSeconds); } }
        public double ConstructionTimeLeft { get { return state == BuildingState.Constructing ? TimeLeft : 0; } }
        public double UpgradeTimeLeft { get { return IsUpgrading ? TimeLeft : 0; } }
        public double DemolishTimeLeft { get { return state == BuildingState.Demolishing ? TimeLeft : 0; } }

        public void StartConstruction() {
            state = BuildingState.Constructing;
            timerEnd = DateTime.UtcNow.AddSeconds(constructionDurationSeconds);
            PowerNeeded = basePowerConsumption;
            OnConstructionStarted();
        }

        public virtual bool StartUpgrade() {
            if (!CanUpgrade) {
                return false;
            }
            IsUpgrading = true;
            timerEnd = DateTime.UtcNow.AddSeconds(upgradeDurationSeconds);
            OnUpgradeStarted();
            return true;
        }

        public void StartDemolish() {
            state = BuildingState.Demolishing;
            timerEnd = DateTime.UtcNow.AddSeconds(demolishDurationSeconds);
        }

        public void Speedup() {
            timerEnd = DateTime.UtcNow;
            OnSpeedupPurchased();
        }

        private void Update() {
            if (TimeLeft > 0) {
                return;
            }
            if (IsUpgrading) {
                IsUpgrading = false;
                CurrentLevel++;
                OnUpgradeCompleted(upgradeDurationSeconds);
            } else if (state == BuildingState.Constructing) {
                state = BuildingState.Normal;
                OnConstructionCompleted();
            } else if (state == BuildingState.Demolishing) {
                Happiness = PowerConsumed = PowerNeeded = 0;
                Destroy(gameObject);
            }
        }

        private void OnMouseUpAsButton() {
            if (GridTileIcon.Instance(this).ShownKey == UpgradeIconKey) {
                OnUpgradeIconClicked(gameObject);
            } else {
                ClickHandler(gameObject);
            }
        }

        private void ShowUpgradeIconIfPossible() {
            if (CanUpgrade) {
                GridTileIcon.Instance(this).SetIcon(UpgradeIconKey, upgradeIconPrefab, UpgradeIconPriority);
            }
        }

        protected virtual void OnConstructionStarted() {
        }

        protected virtual void OnConstructionCompleted() {
            Happiness = baseHappinessValue;
            PowerConsumed = basePowerConsumption;
            ShowUpgradeIconIfPossible();
        }

        protected virtual void OnUpgradeStarted() {
            GridTileIcon.Instance(this).RemoveIcon(UpgradeIconKey);
        }

        protected virtual void OnUpgradeCompleted(double upgradedTime) {
            ShowUpgradeIconIfPossible();
        }

        protected virtual void OnSpeedupPurchased() {
        }

        protected virtual void OnUpgradeIconClicked(GameObject go) {
            GridTileIcon.Instance(this).RemoveIcon(UpgradeIconKey);
        }

        protected abstract void ClickHandler(GameObject target);

        protected virtual void OnGridTileStatusChanged(GridTile.Status oldStatus) {
        }

        public virtual string InfoText(out bool requireRefresh, out bool canSpeedup) {
            requireRefresh = canSpeedup = false;
            return "";
        }
    }
}
