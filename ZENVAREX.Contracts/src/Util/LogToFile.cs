/*
 * Writes progress-report lines to one text file, each stamped with local time and a category
 * label. The constructor empties the file and writes a start line. Each later message opens the
 * file for appending, writes one line and closes it again, inside a lock, so concurrent callers on
 * the same instance do not interleave. The LogInfo, LogWarning and LogError helpers format their
 * message when arguments are given and pass it on to Log.
 */
using ZENVAREX.Contracts.Interfaces;
using System.IO;

namespace ZENVAREX.Contracts.Util
{
    public class LogToFile : ILogger
    {
        /// <summary>
        /// Guards only this instance, so two loggers on the same path do not exclude each other.
        /// </summary>
        private object _Lock = new object();
        private string _PathFileName = null;

        public LogToFile(string pathFileName)
        {
            _PathFileName = pathFileName;
            // Passing append as false overwrites any existing file at the path, so each new logger
            // starts an empty report.
            using (StreamWriter sw = new StreamWriter(this._PathFileName, false))
            {
                string text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ": INFO: ProgressLogger startet!";
                sw.WriteLine(text);
                sw.Close();
            }
        }

        public void Log(Category category, string message)
        {
            lock (_Lock)
            {
                using (StreamWriter sw = new StreamWriter(this._PathFileName, true))
                {
                    string dateTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    string messageType;
                    switch (category)
                    {
                        case Category.Info:
                            messageType = "INFO";
                            break;
                        case Category.Warning:
                            messageType = "WARNING";
                            break;
                        case Category.Error:
                            messageType = "ERROR";
                            break;
                        // A Category value outside the three members is still logged, under a
                        // fixed placeholder label.
                        default:
                            messageType = "UNDEFINED MESSAGETYPE";
                            break;
                    }
                    string text = string.Format("{0}: {1}: {2}", dateTime, messageType, message);
                    sw.WriteLine(text);
                    sw.Close();
                }
            }
        }

        public void LogInfo(string message, params string[] args)
        {
            // Without arguments the message is written as is, so braces in it are kept literally.
            // With arguments, string.Format applies, and a malformed message throws
            // FormatException.
            if (args.Length == 0)
                this.Log(Category.Info, message);
            else
            {
                string formattedMessage = string.Format(message, args);
                Log(Category.Info, formattedMessage);
            }
        }

        public void LogWarning(string message, params string[] args)
        {
            if (args.Length == 0)
                this.Log(Category.Warning, message);
            else
            {
                string formattedMessage = string.Format(message, args);
                Log(Category.Warning, formattedMessage);
            }
        }

        public void LogError(string message, params string[] args)
        {
            if (args.Length == 0)
                this.Log(Category.Error, message);
            else
            {
                string formattedMessage = string.Format(message, args);
                Log(Category.Error, formattedMessage);
            }
        }
    }
}
