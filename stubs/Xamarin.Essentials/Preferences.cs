// Stand-in for Xamarin.Essentials.Preferences, which the served package only declares off-device:
// the int and string values are kept as "key=value" lines in a file under HOME, so they last
// across launches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".xamarin-essentials-preferences");

        static Dictionary<string, string> Load()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(FilePath)
                .Select(line => line.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair[1]);
        }

        /// <summary>
        /// Returns the stored value of the key, or defaultValue when none is stored.
        /// </summary>
        public static string Get(string key, string defaultValue)
        {
            return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static int Get(string key, int defaultValue)
        {
            return int.Parse(Get(key, defaultValue.ToString()));
        }

        /// <summary>
        /// Stores the value under the key, replacing any earlier one.
        /// </summary>
        public static void Set(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void Set(string key, int value)
        {
            Set(key, value.ToString());
        }
    }
}
