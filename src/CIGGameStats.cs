using System.Linq;

using IXBEROEngine;

public class CIGGameStats {
    public static readonly CIGGameStats Instance = new();

    public int NumberOf(string name) {
        return UnityEngine.Object.FindObjectsOfType<CIGBuilding>().Count(b => b.name == name && b.State != BuildingState.NotPlaced);
    }
}
