/*
 * Affiliate login. The account is filtered, the password is hashed with the back salt, and one
 * query looks for an approved uid. A hit stores the uid in session and redirects; a miss shows a
 * message.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;

//联盟站长登陆：帐号密码对照 Q_Union（isstop=0 为已审核），成功后进入下线页
namespace QCHAT2010v4_Web
{
    public class Union_Default : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Union_AscxTop AscxTop1;
        protected TextBox txtAccount;
        protected TextBox txtPassword;
        protected Button btnLogin;
        protected Label lbmsg;
        protected Union_AscxCopyRight AscxCopyRight1;

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            string account = Myfuncation.Firecode(txtAccount.Text.Trim());
            string pwd = Stored.Password(txtPassword.Text.Trim(), Stored.BackSalt);
            string uid = new QCDB().GetExecuteScalar("select uid from Q_Union where account='" + account + "' and password='" + pwd + "' and isstop=0");
            // An empty result covers a wrong account, a wrong password and an unapproved account
            // alike.
            if (uid == "")
            {
                lbmsg.Text = "帐号或密码不正确，或帐号尚未审核！";
                return;
            }
            Session["QCHATUNIONID"] = uid;
            Response.Redirect("XiaXian.aspx", false);
        }
    }
}
