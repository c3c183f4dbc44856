// Stand-in for the host platform's HR log library (Kingdee.K3.HR.Common.Log): writes each entry,
// with the thread's context properties, as one line to the application's log file
// (App_Data/hr.log under the application folder, or the file named by the LogFile setting).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Kingdee.K3.HR.Common.Log
{
    public class LogProxy
    {
        private static readonly object fileLock = new object();

        [ThreadStatic]
        private static Dictionary<string, object> context;

        public static string LogFile
        {
            get
            {
                string file = System.Configuration.ConfigurationManager.AppSettings["LogFile"];
                if (string.IsNullOrEmpty(file))
                {
                    file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("App_Data", "hr.log"));
                }
                return file;
            }
        }

        public static void SetThreadContextProperties(string name, object value)
        {
            if (context == null)
            {
                context = new Dictionary<string, object>();
            }
            context[name] = value;
        }

        public static void Info(string code, int level, string message)
        {
            Write("INFO", code + " " + level + " " + message, null);
        }

        public static void Warn(string message)
        {
            Write("WARN", message, null);
        }

        public static void Error(string message, Exception exception)
        {
            Write("ERROR", message, exception);
        }

        private static void Write(string level, string message, Exception exception)
        {
            StringBuilder line = new StringBuilder();
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append(' ').Append(level).Append(' ');
            if (context != null)
            {
                foreach (KeyValuePair<string, object> p in context)
                {
                    line.Append(p.Key).Append('=').Append(p.Value).Append(' ');
                }
            }
            line.Append(message);
            if (exception != null)
            {
                line.Append(" | ").Append(exception.ToString().Replace(Environment.NewLine, " / "));
            }
            try
            {
                lock (fileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                    File.AppendAllText(LogFile, line.ToString() + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public static void Warn(string message, Exception exception)
        {
            Write("WARN", message, exception);
        }
    }
}
