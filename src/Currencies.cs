using System;
using System.Collections.Generic;

namespace IXBEROEngine.XmlObjects {
    public class Currencies {
        public static readonly Currencies Zero = new();

        private readonly Dictionary<string, decimal> values = new();

        private Currencies() {
        }

        public Currencies(string name, decimal value) {
            values[name] = value;
        }

        public IEnumerable<string> Names { get { return values.Keys; } }

        public decimal GetValue(string name) {
            return values.TryGetValue(name, out decimal value) ? value : 0;
        }

        public bool ContainsPositive(string name) {
            return GetValue(name) > 0;
        }

        public bool ContainsApproximate(string name) {
            return Math.Abs(GetValue(name)) > 0.0001M;
        }

        public static Currencies operator +(Currencies a, Currencies b) {
            Currencies sum = new Currencies();
            foreach (Currencies c in new[] { a, b }) {
                foreach (string name in c.Names) {
                    sum.values[name] = sum.GetValue(name) + c.GetValue(name);
                }
            }
            return sum;
        }
    }
}
