/*
 * The program's log. Every entry is one line with a timestamp in "Galvonia.log" in the program
 * folder (the folder of the exe, not the current directory, which the program changes). Driver
 * errors and card reader traces go to their own files beside it (WriteLogFile2). Writing never
 * throws: a failed write is dropped.
 *
 * OnLogFileEvent raises LogFileHandler; frmOM listens and calls WriteLogFile(LogFileArgs), which
 * writes directly. No WriteLogFile overload raises the event, so a listener cannot recurse.
 */
using System;
using System.IO;

namespace KassePelrivexGalvonia
{
    public static class WriteLog
    {
        private const string LogFileName = "Galvonia.log";
        private static readonly object lockLog = new object();

        public static event EventHandler<LogFileArgs> LogFileHandler;

        /// <summary>
        /// Hands the entry to the listeners; with none, it is written directly.
        /// </summary>
        public static void OnLogFileEvent(object o, LogFileArgs e)
        {
            try
            {
                EventHandler<LogFileArgs> handler = LogFileHandler;
                if (handler != null)
                    handler(o, e);
                else
                    WriteLogFile(e);
            }
            catch (Exception)
            {
            }
        }

        public static void WriteLogFile(string text)
        {
            WriteLogFile2(text, LogFileName);
        }

        public static void WriteLogFile(LogFileArgs e)
        {
            if (e == null)
                return;
            string text = e.ClassName + "." + e.Method + ": " + e.Message;
            if (e.Ex != null)
                text += " (" + e.Ex.GetType().Name + ")";
            WriteLogFile(text);
        }

        /// <summary>
        /// A till command and its result for one workstation, e.g. "DBOXCODE WS:001 OK".
        /// </summary>
        public static void WriteLogFile(string tag, string ws, string info)
        {
            WriteLogFile(tag + " WS:" + ws + " " + info);
        }

        /// <summary>
        /// Logs the text with the type name of the state, e.g. "POWER OFF clsBonierfenster".
        /// </summary>
        public static void WriteLogFile(string text, IGalvoniaState state)
        {
            WriteLogFile(text + " " + (state == null ? "null" : state.GetType().Name));
        }

        /// <summary>
        /// Appends one line to the named file in the program folder (OMErrorl.log,
        /// CardReaderLog.Log).
        /// </summary>
        public static void WriteLogFile2(string text, string fileName)
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                // Line breaks inside the text (exception messages) are flattened to keep one line
                // per entry.
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text;
                line = line.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ") + Environment.NewLine;
                lock (lockLog)
                {
                    File.AppendAllText(path, line);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
