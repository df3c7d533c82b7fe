using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IXBEROEngine {
    public class GridTileIcon : MonoBehaviour {
        private readonly Dictionary<string, int> priorities = new();

        public static GridTileIcon Instance(Component owner) {
            return owner.GetComponent<GridTileIcon>() ?? owner.gameObject.AddComponent<GridTileIcon>();
        }

        public string ShownKey { get { return priorities.OrderByDescending(p => p.Value).Select(p => p.Key).FirstOrDefault(); } }

        public void SetIcon(string key, GameObject prefab, int priority) {
            priorities[key] = priority;
        }

        public void RemoveIcon(string key) {
            priorities.Remove(key);
        }
    }
}
