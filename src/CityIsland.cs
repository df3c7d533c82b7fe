using UnityEngine;

public class CityIsland : MonoBehaviour {
    public static CityIsland Current(Component component) {
        return component.GetComponentInParent<CityIsland>();
    }
}
