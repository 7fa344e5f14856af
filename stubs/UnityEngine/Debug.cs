// Stands in for UnityEngine.Debug and its logger: messages go to the console.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger logger { get; } = new Logger();

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);

        // Exceptions caught by the engine are always shown, like Unity's console with its error pause off.
        public static void LogException(Exception exception)
        {
            var trace = (exception.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_") && !l.Contains("UnityEngine.Engine."));
            Console.WriteLine("[Exception] " + exception.GetType().Name + ": " + exception.Message + "\n" + string.Join("\n", trace).TrimEnd());
        }

        static void Write(string prefix, object message)
        {
            if (logger.logEnabled) Console.WriteLine(prefix + (message ?? "Null"));
        }
    }
}
