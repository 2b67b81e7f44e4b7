using System;
using System.IO;

namespace PSTSplitter
{
    /// <summary>
    /// Class Log: the report of the split (SavingLog.txt) and the error log (ErrorLog.txt), both
    /// in Desktop/TalsaTix/PSTSplitter. Safe from several threads; it never throws.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Guards both files
        /// </summary>
        static readonly object fileLock = new object();

        /// <summary>
        /// Appends a line to the report.
        /// </summary>
        /// <param name="text">The text.</param>
        public static void WriteLog(string text)
        {
            Append("SavingLog.txt", text);
        }

        /// <summary>
        /// Appends a line to the error log.
        /// </summary>
        /// <param name="text">The text.</param>
        public static void WriteErrorLog(string text)
        {
            Append("ErrorLog.txt", DateTime.Now.ToString() + text);
        }

        /// <summary>
        /// Appends a line to the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="text">The text.</param>
        static void Append(string fileName, string text)
        {
            try
            {
                lock (fileLock)
                {
                    string outputdir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify) + "/TalsaTix/PSTSplitter";
                    Directory.CreateDirectory(outputdir);
                    File.AppendAllText(outputdir + "/" + fileName, text + Environment.NewLine);
                }
            }
            catch
            {
                return;
            }
        }
    }
}
