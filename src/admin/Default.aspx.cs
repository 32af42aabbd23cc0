/*
 * Admin login handler. It needs the three posted login fields and checks the one-time verification
 * code. It then looks up the account by the salted password hash, and failures leave messages in
 * cookies and go to reurl.aspx. On success it records the login, stores the account in session and
 * cookie, and sets the three frame URLs.
 */
using System;
using System.Data;
using System.Web;
using QCHAT_Code;

//管理员登陆：表单来自 login.html，成功后显示框架页
namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Default : System.Web.UI.Page
    {
        public string urltop = "";
        public string urleft = "";
        public string urright = "";
        private MyCache _cache = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Expires = 0;
            Response.CacheControl = "no-cache";
            // Any missing field, as on a plain GET, sends the visitor back to login.html.
            if (Request.Form["LoginID"] == null || Request.Form["LoginPWD"] == null || Request.Form["LogCode"] == null)
            {
                Response.Redirect("login.html", false);
                return;
            }
            string login_id = Myfuncation.Firecode(Request.Form["LoginID"]);
            string login_pwd = Stored.Password(Request.Form["LoginPWD"], Stored.BackSalt);
            string cKey = _cache.GetSession("CheckCode");
            // The code is removed before comparing, so each code allows one attempt, right or
            // wrong.
            _cache.DelSession("CheckCode"); //验证码只用一次
            // The input is upper-cased, so the stored code must be uppercase to match.
            if (Request.Form["LogCode"].ToUpper() != cKey)
            {
                _cache.SaveCookie("Message", "登陆失败，您输入的验证码不正确！正在返回…", 1);
                _cache.SaveCookie("reurl", "login.html", 1);
                Response.Redirect("reurl.aspx", false);
                return;
            }
            DataSet ds = new QCDB().GetDataSet("select lasttime,lastip,logsum from Q_Admin where account='" + login_id + "' and password='" + login_pwd + "'");
            if (ds.Tables[0].Rows.Count == 0)
            {
                _cache.SaveCookie("Message", "登陆失败，您输入的帐号或密码不正确！正在返回…", 1);
                _cache.SaveCookie("reurl", "login.html", 1);
                Response.Redirect("reurl.aspx", false);
                return;
            }
            DataRow row = ds.Tables[0].Rows[0];
            string textMessage = "，这是您第一次登陆管理平台！";
            if (row["lasttime"].ToString() != "")
            {
                textMessage = "，上次登陆：" + Convert.ToDateTime(row["lasttime"]).ToString("M月d日 HH:mm") + "，登陆IP：" + row["lastip"] + "，共" + row["logsum"] + "次。";
            }
            // Built from the row read before QC_13 updates it, so it describes the previous login,
            // for example "，上次登陆：7月21日 09:05…".
            _cache.SaveCookie("txt", textMessage, 0);
            Stored.QC_13(login_id, Request.UserHostAddress, 1);
            _cache.AddSession("QCHATADMINCHECK", login_id);
            _cache.SaveCookie("QCHATADMINCHECK1", login_id, 0);
            urltop = "indexTop.aspx";
            urleft = "indexLeft.aspx";
            urright = "Member.aspx";
        }
    }
}
