// Stand-in for Firebase Analytics (each event written to the log with its parameters) and Firebase Remote Config
// (defaults; the fetch reads key=value lines from the file named by the ANGRYPHIL_REMOTE_CONFIG environment
// variable, and fetches nothing when it is unset; activate; values from the activated set, else the defaults).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;
        public Parameter(string name, string value) { this.name = name; this.value = value; }
        public Parameter(string name, double value) : this(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture)) { }
        public Parameter(string name, long value) : this(name, value.ToString()) { }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string EventLevelUp = "level_up";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string EventEcommercePurchase = "ecommerce_purchase";
        public const string ParameterLevel = "level";
        public const string ParameterValue = "value";
        public const string ParameterCurrency = "currency";
        public const string ParameterItemId = "item_id";

        public static void SetUserId(string id) => Debug.Log("Firebase: user id " + id);
        public static void SetAnalyticsCollectionEnabled(bool enabled) => Debug.Log("Firebase: collection " + (enabled ? "on" : "off"));
        public static void LogEvent(string name, params Parameter[] parameters)
            => Debug.Log("Firebase event: " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
    }
}

namespace Firebase.RemoteConfig
{
    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public struct ConfigValue
    {
        internal string value;
        public string StringValue => value ?? "";
        public long LongValue => long.TryParse(value, out var l) ? l : 0;
    }

    public static class FirebaseRemoteConfig
    {
        public const string FileVariable = "ANGRYPHIL_REMOTE_CONFIG";
        static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> fetched = new Dictionary<string, string>();
        static Dictionary<string, string> active = new Dictionary<string, string>();
        /// <summary>
        /// Stored but never read, so developer mode changes nothing here, unlike Firebase, where it
        /// lifts fetch throttling.
        /// </summary>
        public static ConfigSettings Settings { get; set; }

        public static void SetDefaults(IDictionary<string, object> values)
        {
            lock (defaults) foreach (var kv in values) defaults[kv.Key] = Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The cacheExpiration argument is ignored and the returned task is already complete,
        /// whereas Firebase reuses cached values until they expire and fetches from its servers
        /// asynchronously.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            var path = Environment.GetEnvironmentVariable(FileVariable);
            var values = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            lock (defaults) fetched = values;
            Debug.Log("RemoteConfig: fetched " + values.Count + " values");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Always returns true here, whereas Firebase returns false when there is no fetched set or
        /// that set was already activated.
        /// </summary>
        public static bool ActivateFetched()
        {
            lock (defaults) active = fetched;
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            lock (defaults)
                return new ConfigValue { value = active.TryGetValue(key, out var v) ? v : defaults.TryGetValue(key, out var d) ? d : null };
        }
    }
}
