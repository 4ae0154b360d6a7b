/*
 * Appends one time-stamped line per call to Log/OCR3_4.log under the application base directory.
 * The exception overload folds the type, message and stack trace into that same write.
 */
using System;
using System.IO;
namespace OCR340Library
{
    /// <summary>
    /// Appends time-stamped entries to Log/OCR3_4.log beside the program.
    /// </summary>
    internal static class LogFile
    {
        internal static void WriteLog(string message)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            // Repeating this on every call is harmless once the folder exists.
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "OCR3_4.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
        }

        internal static void WriteLog(string message, Exception ex)
        {
            WriteLog(message + " " + ex.GetType().FullName + ": " + ex.Message + Environment.NewLine + ex.StackTrace);
        }
    }
}
