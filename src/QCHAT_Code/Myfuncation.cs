/*
 * Shared static helpers: a character filter for values placed in SQL or HTML, a script stripper
 * for user HTML, MD5 hex hashing used for signatures and passwords, HTML encoding for config
 * values, and day or month differences.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace QCHAT_Code
{
    public class Myfuncation
    {
        public enum DateInterval { Day, Month }

        /// <summary>过滤会破坏 SQL 或 HTML 的字符，null 返回空串</summary>
        public static string Firecode(string str)
        {
            // Removes the characters ' " < > ; \ and &, so "a'b<c>" becomes "abc".
            return str == null ? "" : Regex.Replace(str, "['\"<>;\\\\&]", "");
        }

        /// <summary>过滤正文中的脚本：script 标签，标签中的 on 事件属性与 javascript:、vbscript: 地址</summary>
        public static string Firebody(string html)
        {
            html = Regex.Replace(html ?? "", "<script[^>]*>[\\s\\S]*?</script>|<script[^>]*>", "", RegexOptions.IgnoreCase);
            // Works inside each tag, whose quoted values may hold '>'. An attribute is dropped if
            // its name starts with "on", or if its value starts with javascript: or vbscript: once
            // it is HTML-decoded and stripped of spaces, control characters and quotes. So
            // href="java&#09;script:x" is removed.
            return Regex.Replace(html, "<[^>\"']*(?:(?:\"[^\"]*\"|'[^']*')[^>\"']*)*>", tag => Regex.Replace(tag.Value, "[\\s/]+([\\w:-]+)\\s*=\\s*(\"[^\"]*\"|'[^']*'|[^\\s>]*)",
                a => a.Groups[1].Value.ToLower().StartsWith("on") || Regex.IsMatch(Regex.Replace(HttpUtility.HtmlDecode(a.Groups[2].Value), "[\\s\\x00-\\x1f\"']", ""), "^(java|vb)script:", RegexOptions.IgnoreCase) ? "" : a.Value));
        }

        /// <summary>MD5 加密：1 为 32 位，其它为 16 位</summary>
        public static string Encrypt(string str, int code)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            string md5 = BitConverter.ToString(hash).Replace("-", "").ToLower();
            // The short form is hex characters 8 to 23 of the digest.
            return code == 1 ? md5 : md5.Substring(8, 16);
        }

        /// <summary>写入配置文件的值做 HTML 编码，Myconfig 读取时解码</summary>
        public static string Encode(string str)
        {
            return HttpUtility.HtmlEncode(str);
        }

        /// <summary>从 d1 到 d2 跨过的天数或月数</summary>
        public static long DateDiff(DateInterval interval, DateTime d1, DateTime d2)
        {
            if (interval == DateInterval.Month)
            {
                // Counts calendar months crossed, so Jan 31 to Feb 1 gives 1.
                return (d2.Year - d1.Year) * 12 + d2.Month - d1.Month;
            }
            // Time of day is ignored, so 23:59 to 00:01 the next day gives 1.
            return (long)(d2.Date - d1.Date).TotalDays;
        }
    }
}
