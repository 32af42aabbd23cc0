/*
 * Lets a signed-in manager change their own password. Page_Load runs GirlManager_dn.aspx and shows
 * the account held in session key QCHATGirlManagerCHECK. CustomValidator2 enforces the length
 * rule, and btnEdit_Click passes the account and new password to Stored.QC_16. On a positive
 * result it stores a message and a return page in cookies, then redirects to reurl.aspx.
 */
namespace QCHAT2010v4_Web
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using QCHAT_Code;
	/// <summary>
	///		GirlManager_Admin_Edit 的摘要说明。
	/// </summary>
	public class GirlManager_Admin_Edit : System.Web.UI.Page
	{
		protected HtmlForm Form1;
		protected Label lbAccount;
		protected TextBox txtpwd;
		protected RegularExpressionValidator RegularExpressionValidator1;
		protected CustomValidator CustomValidator2;
		protected TextBox txtrepwd;
		protected CompareValidator CompareValidator1;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected Button btnEdit;
		private MyCache _cache = new MyCache();

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
                Server.Execute("GirlManager_dn.aspx");
				// The session key must already be set, because ToString on a missing entry throws.
				lbAccount.Text =Session["QCHATGirlManagerCHECK"].ToString();
			}
		}

		protected void CustomValidator2_ServerValidate(object source, ServerValidateEventArgs args)
		{
			// Accepts lengths 4 through 16: a 3-character password fails and a 16-character one
			// passes.
			if(this.txtpwd.Text.Length>3 && this.txtpwd.Text.Length<17)
			{
				args.IsValid=true;
			}
			else
			{
				args.IsValid=false;
			}
		}
		protected void btnEdit_Click(object sender, System.EventArgs e)
		{
			if(Page.IsValid)
			{
                Server.Execute("GirlManager_dn.aspx");
				// The value sent comes from the confirm box txtrepwd. Only a result above zero
				// leads to the redirect; otherwise the page re-renders with no message.
				if(Stored.QC_16(Session["QCHATGirlManagerCHECK"].ToString(),Myfuncation.Firecode(this.txtrepwd.Text.Trim()),2,"")>0)
				{
                    _cache.SaveCookie("GMMessage", "恭喜，密码修改成功！正在返回…", 1.0);
                    _cache.SaveCookie("GMreurl", "Admin_Edit.aspx", 1.0);
                    Response.Redirect("reurl.aspx");
				}
			}		
		}
	}
}
