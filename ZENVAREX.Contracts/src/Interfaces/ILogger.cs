namespace ZENVAREX.Contracts.Interfaces
{
    /// <summary>
    /// Defines a standardized interface for logging the progress report.
    /// </summary>
    public interface ILogger
    {

        /// <summary>
        /// Logs the given message with its category into the progress report.
        /// </summary>
        void Log(Category category, string message);

        /// <summary>
        /// Logs the given message with the category inFO into the progress report.
        /// </summary>
        void LogInfo(string message, params string[] args);

        /// <summary>
        /// Same formatting rule as LogInfo, tagged as a warning.
        /// </summary>
        void LogWarning(string message, params string[] args);
        /// <summary>
        /// Same formatting rule as LogInfo, tagged as an error.
        /// </summary>
        void LogError(string message, params string[] args);
    }

    /// <summary>
    /// Defines the three categories which are supported by the progress report.
    /// </summary>
    public enum Category
    {
        /// <summary>
        /// Other values cast to Category are written as an undefined type by LogToFile.
        /// </summary>
        Info,
        Warning,
        Error
    };
}
