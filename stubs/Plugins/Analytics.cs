// Stands in for Unity Analytics (namespace UnityEngine.Cloud.Analytics: UnityAnalytics, Gender, AnalyticsResult).
// Every call after StartSDK is recorded with its data in UnityAnalytics.Events and logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
    public enum Gender { Female = 1 }

    public enum AnalyticsResult { Ok, NotInitialized }

    public static class UnityAnalytics
    {
        public sealed class Event
        {
            public string Name { get; }
            public Dictionary<string, object> Data { get; }
            public Event(string name, Dictionary<string, object> data) { Name = name; Data = data; }
            public override string ToString() => Name + " {" + string.Join(", ", Data.Select(kv => kv.Key + "=" + kv.Value)) + "}";
        }

        /// <summary>What the SDK would have sent, in order (a copy of each event's data).</summary>
        public static readonly List<Event> Events = new List<Event>();

        static string projectId;

        public static AnalyticsResult StartSDK(string appId)
        {
            projectId = appId;
            return Record("StartSDK", new Dictionary<string, object> { ["projectId"] = appId });
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Record(customEventName, eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData));

        public static AnalyticsResult SetUserGender(Gender gender) =>
            Record("SetUserGender", new Dictionary<string, object> { ["gender"] = gender });

        public static AnalyticsResult SetUserBirthYear(int birthYear) =>
            Record("SetUserBirthYear", new Dictionary<string, object> { ["birthYear"] = birthYear });

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) =>
            Record("Transaction", new Dictionary<string, object>
            {
                ["productId"] = productId, ["amount"] = amount, ["currency"] = currency,
                ["receipt"] = receiptPurchaseData, ["signature"] = signature,
            });

        static AnalyticsResult Record(string name, Dictionary<string, object> data)
        {
            if (projectId == null)
            {
                Debug.LogWarning("UnityAnalytics: " + name + " before StartSDK, not sent");
                return AnalyticsResult.NotInitialized;
            }
            var e = new Event(name, data);
            Events.Add(e);
            Debug.Log("UnityAnalytics: " + e);
            return AnalyticsResult.Ok;
        }
    }
}
