/*
 * Form for adding a manager account under the current host. Three server validators check account
 * length, password length and that no Q_Manager row already has the account; together with the
 * form's other validators they decide Page.IsValid. On a valid postback, the account and the
 * confirmation password go through Firecode to Stored.QC_28. The result message, with
 * Manager_Add.aspx as return page, goes into cookies before the redirect to reurl.aspx.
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
    public class QCHATVADM_Manager_Add : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected TextBox txtAccount;
        protected RegularExpressionValidator Regularexpressionvalidator2;
        protected CustomValidator CustomValidator1;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected CustomValidator CustomValidator3;
        protected TextBox txtpwd;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected CustomValidator CustomValidator2;
        protected TextBox txtrepwd;
        protected CompareValidator CompareValidator1;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button btnAdd;

        private MyCache _cache = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");//判断超级管理查询          
            }
        }

        //验证账户是否规范
        protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Accepts 3 to 12 characters of untrimmed text: "ab" fails, "abc" passes, and 13
            // characters fail. Surrounding spaces count here even though the saved name is
            // trimmed.
            if (txtAccount.Text.Length > 2 && txtAccount.Text.Length < 13)
            {
                args.IsValid = true;//合法
            }
            else
            {
                args.IsValid = false;//不合法
            }
        }

        //验证密码是否规范
        protected void CustomValidator2_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Accepts 6 to 16 characters, counted on untrimmed text.
            if (txtpwd.Text.Length > 5 && txtpwd.Text.Length < 17)
            {
                args.IsValid = true;//合法
            }
            else
            {
                args.IsValid = false;//不合法
            }
        }

        //是否存在相同账户
        protected void CustomValidator3_ServerValidate(object source, ServerValidateEventArgs args)
        {
            QCDB db = new QCDB();
            // Uses the same Trim and Firecode steps as btnAdd_Click, so the duplicate check
            // compares the exact value that would be saved.
            string str = Myfuncation.Firecode(txtAccount.Text.Trim());//反斜杠
            string sql1 = "select count(*) from Q_Manager where account='" + str + "'";

            if (db.GetCount(sql1) > 0)
            {
                args.IsValid = false;//存在
            }
            else
            {
                args.IsValid = true;//不存在
            }
        }

        //添加经理人
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            if (this.Page.IsValid)
            {
                string Name = Myfuncation.Firecode(txtAccount.Text.Trim());
                // The saved password comes from the confirmation box txtrepwd, while the length
                // check above reads txtpwd.
                string pwd = Myfuncation.Firecode(txtrepwd.Text.Trim());

                // A positive return counts as success; the literal arguments 0 and 2 are passed
                // through as they stand.
                if (Stored.QC_28(Name, pwd, 0, dbclass.gethostid(), 2) > 0)
                {
                    _cache.SaveCookie("Message", "恭喜，推广经理" + Name + "添加成功！正在返回…", 1);
                    _cache.SaveCookie("reurl", "Manager_Add.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _cache.SaveCookie("Message", "推广经理帐号添加失败，错误未知！正在返回…", 1);
                    _cache.SaveCookie("reurl", "Manager_Add.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }
    }
}
