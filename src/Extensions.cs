using System;

namespace IXBERO.Core {
    public static class Extensions {
        public static string TimeLeftString(double seconds) {
            TimeSpan time = TimeSpan.FromSeconds(Math.Floor(seconds));
            if (time.TotalHours >= 1) {
                return (int)time.TotalHours + "h " + time.Minutes + "m";
            } else if (time.TotalMinutes >= 1) {
                return time.Minutes + "m " + time.Seconds + "s";
            }
            return time.Seconds + "s";
        }
    }
}
