using System.Collections.Generic;

namespace IXBERO.Core {
    public static class Localization {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string> {
            { "price", "Price" },
            { "size", "Size" },
            { "experience", "Experience" },
            { "happiness_points", "{0} happiness" },
            { "upgrading_to_level", "Upgrading to level {0}" },
            { "upgrade_time_left", "Upgrade time left: {0}" },
            { "construction_time_left", "Construction time left: {0}" },
            { "destroy_time_left", "Demolition time left: {0}" },
            { "hydrostation_description", "Turns the river's flow into power." },
            { "power_production", "Produces {0} power" },
            { "Cash", "{0} cash" },
            { "Gold", "{0} gold" },
            { "XP", "{0} XP" },
        };

        public static string Get(string key) {
            return texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}
