using System;

namespace KassePelrivexGalvonia
{
    /// <summary>
    /// One log entry: where it comes from (class and method), its text and, when there is one,
    /// the exception that caused it.
    /// </summary>
    public class LogFileArgs : EventArgs
    {
        public readonly Exception Ex;
        public readonly string Method;
        public readonly string Message;
        public readonly string ClassName;

        public LogFileArgs(Exception ex, string method, string message, string className)
        {
            Ex = ex;
            Method = method;
            Message = message;
            ClassName = className;
        }

        public LogFileArgs(string method, string message, string className)
            : this(null, method, message, className)
        {
        }
    }
}
