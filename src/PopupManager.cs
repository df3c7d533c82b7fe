using System;
using System.Collections.Generic;

namespace IXBEROEngine {
    public class PopupManager {
        public static readonly PopupManager Instance = new();

        public readonly List<State> Popups = new();

        public void RequestFirstPopup<T>(Action<State> setup) where T : State, new() {
            T popup = new T();
            setup(popup);
            Popups.Insert(0, popup);
        }
    }
}
