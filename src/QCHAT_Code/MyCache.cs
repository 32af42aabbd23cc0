/*
 * Wraps cookie and session access for the current HTTP request. Cookie values are URL-encoded on
 * write and decoded on read, so GetCookie returns the text SaveCookie stored. Session values go in
 * as strings and come back through ToString.
 */
using System;
using System.Web;

namespace QCHAT_Code
{
    /// <summary>Cookie 与 Session 的读写</summary>
    public class MyCache
    {
        /// <summary>保存 Cookie，hours 为 0 时随浏览器关闭失效</summary>
        public void SaveCookie(string name, string value, double hours)
        {
            // Encoding keeps characters such as ';' or non-ASCII text from breaking the cookie
            // header.
            HttpCookie cookie = new HttpCookie(name, HttpUtility.UrlEncode(value));
            if (hours > 0)
            {
                cookie.Expires = DateTime.Now.AddHours(hours);
            }
            // Set replaces any cookie of the same name already queued on this response.
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        public string GetCookie(string name)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
            // Returns null when the browser sent no cookie by that name.
            return cookie == null ? null : HttpUtility.UrlDecode(cookie.Value);
        }

        public void ClearCookie(string name)
        {
            HttpCookie cookie = new HttpCookie(name, "");
            // An expiry date in the past makes the browser discard the cookie.
            cookie.Expires = DateTime.Now.AddDays(-1);
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        public void AddSession(string name, string value)
        {
            HttpContext.Current.Session[name] = value;
        }

        public void AddSession(string name, string value, int minutes)
        {
            HttpContext.Current.Session[name] = value;
            // Timeout applies to the whole session, not just this value.
            HttpContext.Current.Session.Timeout = minutes;
        }

        public string GetSession(string name)
        {
            object value = HttpContext.Current.Session[name];
            return value == null ? null : value.ToString();
        }

        public void DelSession(string name)
        {
            HttpContext.Current.Session.Remove(name);
        }
    }
}
