/*
 * Lets the admin set a new password for the manager named in Mid. On first load, the account is
 * shown in lbaccount only if Q_Manager has it; otherwise the page redirects to Manager.aspx, and
 * an absent or empty Mid leaves the label empty. On a valid postback, the label's account and the
 * confirmation password go to Stored.QC_16. The result message, with Manager.aspx as return page,
 * goes into cookies before the redirect to reurl.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using QCHAT_Code;

namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Manager_Edit : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbaccount;
        protected TextBox txtpwd;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected CustomValidator CustomValidator2;
        protected TextBox txtrepwd;
        protected CompareValidator CompareValidator1;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button btnEdit;

        private MyCache _cache = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");//判断超级管理查询

                if (Request.QueryString["Mid"] != null && Request.QueryString["Mid"] != "")
                {
                    string manager = Myfuncation.Firecode(Request.QueryString["Mid"]);//反斜杠

                    QCDB db = new QCDB();
                    string sql1 = "select count(*) from Q_Manager where account='" + manager + "'";
                    if (db.GetCount(sql1) > 0)
                    {
                        // The label keeps this text across the postback through view state, and
                        // btnEdit_Click reads the account from it, not from the query string.
                        this.lbaccount.Text = manager;
                    }
                    else
                    {
                        Response.Redirect("Manager.aspx");
                    }
                }
            }
        }

        //验证密码是否规范
        protected void CustomValidator2_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Accepts 6 to 16 characters of untrimmed text, the same range as the add page.
            if (txtpwd.Text.Length > 5 && txtpwd.Text.Length < 17)
            {
                args.IsValid = true;//合法
            }
            else
            {
                args.IsValid = false;//不合法
            }
        }

        //修改经理人
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            if (this.Page.IsValid)
            {
                // The label already holds a Firecode result, and it is passed through Firecode
                // once more here.
                string Name = Myfuncation.Firecode(this.lbaccount.Text.Trim());
                string pwd = Myfuncation.Firecode(txtrepwd.Text.Trim());

                // A positive return counts as success; an empty label still reaches this call.
                if (Stored.QC_16(Name, pwd, 1, "") > 0)
                {
                    _cache.SaveCookie("Message", "恭喜，推广经理" + Name + "修改成功！正在返回…", 1);
                    _cache.SaveCookie("reurl", "Manager.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _cache.SaveCookie("Message", "推广经理帐号修改失败，错误未知！正在返回…", 1);
                    _cache.SaveCookie("reurl", "Manager.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }
    }
}
