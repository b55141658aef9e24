using System;
using System.IO;
using System.Web;

namespace LORVETRO
{
    /// <summary>
    /// Log of the site, App_Data/ErrorLog.txt
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object oLock = new object();

        /// <summary>
        /// Appends a dated line to the log
        /// </summary>
        public static void WriteLog(string sPage, string sTitle, string sMessage)
        {
            string sDir = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
            lock (oLock)
            {
                Directory.CreateDirectory(sDir);
                File.AppendAllText(Path.Combine(sDir, "ErrorLog.txt"), string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), sPage, sTitle, sMessage) + Environment.NewLine);
            }
        }
    }
}
