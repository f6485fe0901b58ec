/*
 * Appends timestamped lines to SOLRETOR_URETIM3_API.log next to the executing assembly. The public
 * methods differ only in their severity tag, and LogError writes FATAL.
 */
using System;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;

namespace System
{
    public class Logger
    {
        static readonly string _currentPath;
        static readonly string _fullFileName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Logger()
        {
            // This is computed once in the static constructor, so every instance writes to the
            // same file.
            _currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _fullFileName = Path.Combine(_currentPath, "SOLRETOR_URETIM3_API.log");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogInfo(string message)
        {
            Log("INFO", message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogWarning(string message)
        {
            Log("WARN", message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogError(string message)
        {
            Log("FATAL", message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Log(string severity, string message)
        {
            string currentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Each call opens, appends to and closes the file, writing one line in the form
            // SEVERITY yyyy-MM-dd HH:mm:ss: message, using local time.
            File.AppendAllText(_fullFileName, $"{severity} {currentTime}: {message}" + Environment.NewLine);
        }
    }
}
