using System;
using System.Linq;

using IXBEROEngine;
using IXBEROEngine.XmlObjects;

public class CIGGameState {
    public static readonly CIGGameState Instance = new();

    public Currencies Balance = Currencies.Zero;
    public int Level = 1;

    public int Happiness { get; private set; }
    public int PowerConsumption { get; private set; }
    public int PowerNeeded { get; private set; }

    public int Power {
        get {
            return UnityEngine.Object.FindObjectsOfType<CIGSpecialPowerBuilding>()
                .Where(b => b.State == BuildingState.Normal).Sum(b => b.power);
        }
    }

    public void AddHappiness(int delta) {
        Happiness += delta;
    }

    public void AddPowerConsumption(int delta) {
        PowerConsumption += delta;
    }

    public void AddPowerNeeded(int delta) {
        PowerNeeded += delta;
    }

    public Currencies CalculateProfitPerHour() {
        return Currencies.Zero;
    }

    public void EarnCurrencies(Currencies earned) {
        Balance += earned;
    }

    /// <summary>
    /// Spends only what the balance covers in full; with cashToGold, missing cash is paid in gold.
    /// </summary>
    public bool SpendCurrencies(Currencies cost, bool cashToGold, Action<bool, Currencies> callback) {
        decimal cashLacking = cost.GetValue("Cash") - Balance.GetValue("Cash");
        if (cashToGold && cashLacking > 0) {
            decimal gold = Math.Ceiling(CIGVariables.Instance.TranslateCashToGold(cashLacking));
            cost += new Currencies("Cash", -cashLacking) + new Currencies("Gold", gold);
        }

        bool success = cost.Names.All(name => Balance.GetValue(name) >= cost.GetValue(name));
        if (success) {
            foreach (string name in cost.Names) {
                Balance += new Currencies(name, -cost.GetValue(name));
            }
        }
        callback(success, success ? cost : Currencies.Zero);
        return success;
    }
}
