// Firebase Remote Config, a working replacement: the "server" is the JSON file named by the
// environment variable FIREBASE_REMOTE_CONFIG, read by LitJson; an object value is kept as its
// JSON text. The fetch runs off the main thread, as on a device. Firebase Analytics is a
// stand-in that prints each event.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Invalid,
        Throttled,
        Error
    }

    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; }
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public DateTime FetchTime { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    public struct ConfigValue
    {
        internal string value;

        public string StringValue
        {
            get { return value ?? ""; }
        }

        public long LongValue
        {
            get
            {
                long result;
                return long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> activated = new Dictionary<string, string>();
        static Dictionary<string, string> fetched;

        public static ConfigInfo Info { get; private set; } = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static void SetDefaults(IDictionary<string, object> values)
        {
            var copy = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                copy[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
            defaults = copy;
        }

        /// <summary>
        /// The activated value, else the default, else empty.
        /// </summary>
        public static ConfigValue GetValue(string key)
        {
            string value;
            if (!activated.TryGetValue(key, out value))
            {
                defaults.TryGetValue(key, out value);
            }
            return new ConfigValue { value = value };
        }

        /// <summary>
        /// cacheExpiration is ignored and the file is read on every call; the real FetchAsync uses
        /// it to skip a server fetch while cached values are newer than that age.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return Task.Run(() =>
            {
                try
                {
                    JsonData data = JsonMapper.ToObject(File.ReadAllText(Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG") ?? ""));
                    var values = new Dictionary<string, string>();
                    foreach (string key in data.Keys)
                    {
                        values[key] = data[key].IsObject ? data[key].ToJson() : data[key].ToString();
                    }
                    fetched = values;
                    Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success, FetchTime = DateTime.UtcNow };
                }
                catch (Exception)
                {
                    Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Failure, LastFetchFailureReason = FetchFailureReason.Error };
                    throw;
                }
            });
        }

        public static bool ActivateFetched()
        {
            if (fetched == null)
            {
                return false;
            }
            activated = fetched;
            fetched = null;
            return true;
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Debug.Log("Analytics: " + name);
        }
    }
}
