using UnityEngine;

public class CIGAchievementManager : MonoBehaviour {
    public class Progress {
        public int Count;

        public void Add(int amount) {
            Count += amount;
        }
    }

    public readonly Progress Buildings = new();
    public readonly Progress Speedups = new();
    public readonly Progress Upgrades = new();
    public readonly Progress Upgrades_Level10 = new();
}
