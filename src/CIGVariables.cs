public class CIGVariables {
    public static readonly CIGVariables Instance = new();

    public decimal ConstructionCostGoldPenalty { get { return 2; } }
    public decimal HappinessCostCash { get { return 5000; } }

    public decimal TranslateCashToGold(decimal cash) {
        return cash / 25000;
    }
}
