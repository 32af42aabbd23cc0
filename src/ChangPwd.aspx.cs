/*
 * Lets a logged-in member change their password. Both handlers first run Login_dn.aspx through
 * Server.Execute, then take the account id from the qchat2009userloginck session value. On first
 * load the nickname for that account is shown. On save, the old password is hashed with
 * Stored.Password and the member salt and matched against the stored row before Stored.QC_16 is
 * called with the new one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Web
{
    public partial class ChangPwd : System.Web.UI.Page
    {
        public Myconfig my = new Myconfig();
        MyCache _cache = new MyCache();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Server.Execute("Login_dn.aspx");
                QCDB okmy = new QCDB();
                string myaccount = _cache.GetSession("qchat2009userloginck");
                string SQLString = "select nickname from Q_member_info where manid='" + myaccount + "'";
                DataSet ds = okmy.GetDataSet(SQLString);
                // Rows[0] assumes the session account has a member row; with no row this throws,
                // and nothing here catches it.
                string nickname = ds.Tables[0].Rows[0]["nickname"].ToString();
                this.lbname.Text = nickname;
                ds.Clear();
                ds.Dispose();
            }
        }

        protected void btnsave_Click(object sender, EventArgs e)
        {
            Server.Execute("Login_dn.aspx");
            if (Page.IsValid)
            {
                QCDB okmy = new QCDB();
                string SQLString;
                // Old and new passwords go through the same salted hash, so comparing the two
                // hashes tells whether the new password equals the old one.
                string oldpwd = Stored.Password(txtoldpwd.Text.Trim(), Stored.MemberSalt);
                string newpwd = Stored.Password(txtrepwd.Text.Trim(), Stored.MemberSalt);
                SQLString = "select count(*) from Q_member_info where passwd='" + oldpwd + "' and manid='" + _cache.GetSession("qchat2009userloginck") + "'";
                if (okmy.GetCount(SQLString) > 0)
                {
                    if (oldpwd != newpwd)
                    {
                        // QC_16 receives the plain trimmed text of txtrepwd, not the hash. A
                        // result above 0 triggers the success alert and a reload of this page.
                        if (Stored.QC_16(_cache.GetSession("qchat2009userloginck"), txtrepwd.Text.Trim(), 5, "") > 0)
                        {
                            Response.Write("<script>alert('密码修改成功!');window.document.location.href='ChangPwd.aspx';</Script>");
                        }
                    }
                }
                else
                {
                    Response.Write("<script>alert('密码确认失败，你输入的原密码不正确!');window.document.location.href='ChangPwd.aspx';</Script>");
                }
            }
        }
    }
}
