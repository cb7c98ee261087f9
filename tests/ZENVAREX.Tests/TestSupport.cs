using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Interfaces;

// The program keeps its settings, database and wait-list file in process-wide places.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENVAREX.Tests
{
    /// <summary>
    /// Settings, files and waits the tests share.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// The folder of the entry assembly, where the program keeps its database and wait list.
        /// </summary>
        public static readonly string AppDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        public static readonly List<string> Errors = new List<string>();

        [ModuleInitializer]
        internal static void StartWithNewFiles()
        {
            File.Delete(Path.Combine(AppDirectory, "ZENVAREX.sqlite"));
            File.Delete(Path.Combine(AppDirectory, "WaitListItems.csv"));
        }

        /// <summary>
        /// Makes AppConfig.Instance hold these settings. AppConfig's constructor names WPF types,
        /// which this test host does not load, so the object is made without it.
        /// </summary>
        public static AppConfig UseConfig(params string[] keysAndValues)
        {
            var values = new Dictionary<string, string>();
            for (int i = 0; i < keysAndValues.Length; i += 2)
                values[keysAndValues[i]] = keysAndValues[i + 1];
            var appConfig = (AppConfig)RuntimeHelpers.GetUninitializedObject(typeof(AppConfig));
            typeof(AppConfig).GetField("_ConfigValues", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(appConfig, values);
            typeof(AppConfig).GetField("<MessageLogger>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(appConfig, new ListLogger());
            AppConfig.Instance = appConfig;
            return appConfig;
        }

        /// <summary>
        /// Waits until the condition holds, at most five seconds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        private class ListLogger : ILogger
        {
            public void Log(Category category, string message) { if (category == Category.Error) lock (Errors) Errors.Add(message); }
            public void LogInfo(string message, params string[] args) { }
            public void LogWarning(string message, params string[] args) { }
            public void LogError(string message, params string[] args) { lock (Errors) Errors.Add(string.Format(message, args)); }
        }
    }
}
