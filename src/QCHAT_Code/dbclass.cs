/*
 * Static helpers: gethostid reads the hostid app setting, and checkmoney maps a recharge code to
 * its price from config.config.
 */
using System;
using System.Configuration;

namespace QCHAT_Code
{
    public class dbclass
    {
        /// <summary>本站在 Q_Host_Class 中的编号（Web.config 的 hostid）</summary>
        public static int gethostid()
        {
            // A missing hostid gives null, which Convert.ToInt32 turns into 0; non-numeric text
            // throws.
            return Convert.ToInt32(ConfigurationManager.AppSettings["hostid"]);
        }

        /// <summary>充值金额代码 3000…3006 对应的价格，未知代码为 0</summary>
        public static double checkmoney(string code)
        {
            // Each call builds a new Myconfig and so rereads config.config. For example, "3002"
            // returns M3002, and "abc" returns 0.
            payMode pay = new Myconfig().pay;
            switch (code)
            {
                case "3000": return pay.M3000;
                case "3001": return pay.M3001;
                case "3002": return pay.M3002;
                case "3003": return pay.M3003;
                case "3004": return pay.M3004;
                case "3005": return pay.M3005;
                case "3006": return pay.M3006;
                default: return 0;
            }
        }
    }
}
