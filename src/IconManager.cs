using System.Collections.Generic;
using UnityEngine;

public class IconManager {
    public static readonly IconManager Instance = new();

    public readonly List<(CIGEnums.PlingType Type, string Text, Vector3 Position)> Plings = new();

    public void Show(CIGEnums.PlingType type, string value, Vector3 position) {
        Plings.Add((type, value, position));
    }

    public void Show(CIGEnums.PlingType type, string value1, string value2, Vector3 position) {
        Show(type, value1 + " " + value2, position);
    }
}
