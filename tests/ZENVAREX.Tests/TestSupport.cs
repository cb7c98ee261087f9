using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;
using ZENVAREX.BackEnd.Helpers;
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
            typeof(AppConfig).GetField("<MessageLogger>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(appConfig, new SilentLogger());
            AppConfig.Instance = appConfig;
            return appConfig;
        }

        /// <summary>
        /// Runs a query on the program's database, with :p0, :p1 ... bound to the values.
        /// </summary>
        public static List<object[]> Rows(string sql, params object[] values) => Rows(Database.Instance.GetCommand(), sql, values);

        /// <summary>
        /// Runs a query through the command, with :p0, :p1 ... bound to the values.
        /// </summary>
        public static List<object[]> Rows(IDbCommand command, string sql, params object[] values)
        {
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = ":p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            var rows = new List<object[]>();
            using (IDataReader reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            return rows;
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

        /// <summary>
        /// Writes a 16-bit stereo WAV file of a sine tone at the given peak (0..1) and returns its path.
        /// </summary>
        public static string WriteWav(string name, double seconds, double peak = 0.5, int sampleRate = 8000)
        {
            string path = Path.Combine(AppDirectory, "wav", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var writer = new NAudio.Wave.WaveFileWriter(path, new NAudio.Wave.WaveFormat(sampleRate, 16, 2)))
            {
                int frames = (int)(seconds * sampleRate);
                for (int i = 0; i < frames; i++)
                {
                    float sample = (float)(peak * Math.Sin(2 * Math.PI * 440 * i / sampleRate));
                    writer.WriteSample(sample);
                    writer.WriteSample(sample);
                }
            }
            return path;
        }

        private class SilentLogger : ILogger
        {
            public void Log(Category category, string message) { }
            public void LogInfo(string message, params string[] args) { }
            public void LogWarning(string message, params string[] args) { }
            public void LogError(string message, params string[] args) { }
        }
    }
}
