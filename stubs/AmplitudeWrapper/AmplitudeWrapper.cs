// Stand-in for the AmplitudeWrapper analytics service, which is not rebuilt: a plain stand-in that prints
// each event with its properties through Debug.Log and keeps them in a list a host can read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AmplitudeWrapper
{
    public sealed class LoggedEvent
    {
        public LoggedEvent(string name, IDictionary<string, object> properties)
        {
            Name = name;
            Properties = properties == null ? new Dictionary<string, object>() : new Dictionary<string, object>(properties);
        }
        public string Name { get; }
        public IReadOnlyDictionary<string, object> Properties { get; }
        public override string ToString() =>
            Properties.Count == 0 ? Name : Name + " {" + string.Join(", ", Properties.Select(kv => kv.Key + "=" + kv.Value)) + "}";
    }

    private static readonly AmplitudeWrapper instance = new AmplitudeWrapper();
    public static AmplitudeWrapper Instance => instance;

    /// <summary>Every event logged so far, oldest first (a host may Clear it).</summary>
    public readonly List<LoggedEvent> Events = new List<LoggedEvent>();

    public void LogEvent(string eventName) => LogEvent(eventName, null);

    public void LogEvent(string eventName, IDictionary<string, object> eventProperties)
    {
        var e = new LoggedEvent(eventName, eventProperties);
        Events.Add(e);
        Debug.Log("Analytics: " + e);
    }
}
