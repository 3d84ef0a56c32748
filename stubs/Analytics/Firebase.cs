// Stand-in for Firebase Analytics (Firebase.Analytics): events and the user id are kept in memory, nothing is sent.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public sealed class LoggedEvent
        {
            public string Name { get; }
            public IReadOnlyList<Parameter> Parameters { get; }
            internal LoggedEvent(string name, Parameter[] parameters) { Name = name; Parameters = parameters; }
        }

        /// <summary>Every LogEvent call, in order (host side).</summary>
        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();

        /// <summary>The last id passed to SetUserId (host side).</summary>
        public static string UserId { get; private set; }

        public static void LogEvent(string name, params Parameter[] parameters) => Events.Add(new LoggedEvent(name, (Parameter[])parameters.Clone()));

        public static void SetUserId(string userId) => UserId = userId;

        /// <summary>Forgets what was kept (host side, for tests).</summary>
        public static void Reset() { Events.Clear(); UserId = null; }
    }
}
