// Stand-in for UnityEngine.Debug: the log goes to the console (errors and warnings to standard error).
using System;

namespace UnityEngine
{
    public class Debug
    {
        /// <summary>
        /// Unity also has an overload taking a context object; this stub does not.
        /// </summary>
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.Out.WriteLine(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
