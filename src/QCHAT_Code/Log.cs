/*
 * Appends one line per call, in the form "time [title] detail", to error.log under the site's
 * App_Data folder.
 */
using System;
using System.IO;
using System.Web;

namespace QCHAT_Code
{
    public class Log
    {
        /// <summary>写入系统错误日志 App_Data/error.log</summary>
        public static void error(string title, string detail)
        {
            string dir = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
            // Creates the folder if it is missing, and does nothing if it already exists.
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, "error.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + title + "] " + detail + Environment.NewLine);
        }
    }
}
