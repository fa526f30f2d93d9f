using System;

namespace Gartetix.GartetixX.Log.ErrorLogger
{
    /// <summary>
    /// The program's log: one line a message on the standard error stream.
    /// </summary>
    public class StaticLogger
    {
        /// <summary>
        /// Writes aMessage with its level, its source (a name, or the object that logs) and the
        /// exception, if any.
        /// </summary>
        public static void Log(ErrorLogLevel aLevel, object aSource, string aMessage, Exception aException = null)
        {
            string lSource = aSource as string ?? aSource?.GetType().Name;
            Console.Error.WriteLine(DateTime.Now.ToString("s") + " " + aLevel + " " + lSource + ": " + aMessage + (aException != null ? Environment.NewLine + aException : string.Empty));
        }
    }
}
