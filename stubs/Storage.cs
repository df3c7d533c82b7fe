// Stand-in for the SUISS.Storage library, which can't be had here: kept in memory.
using System.Collections.Generic;

namespace SUISS.Storage {
    public enum StorageLifecycle { Forever }

    public class Storage {
        private static readonly Dictionary<StorageLifecycle, Storage> storages = new();
        private readonly Dictionary<string, Dictionary<string, object>> dictionaries = new();

        public static Storage Get(StorageLifecycle lifecycle) {
            return storages.TryGetValue(lifecycle, out Storage storage) ? storage : storages[lifecycle] = new Storage();
        }

        public Dictionary<string, object> GetDictionary(string key) {
            return dictionaries.TryGetValue(key, out var dictionary) ? dictionary : dictionaries[key] = new Dictionary<string, object>();
        }
    }
}
