/*
 * On first load the manager contact page runs GirlManager_dn.aspx, and the page exposes a public
 * Myconfig instance named my.
 */
namespace QCHAT2010v4_Web
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using QCHAT_Code;

	/// <summary>
	///		GirlManager_Contact 的摘要说明。
	/// </summary>
	public class GirlManager_Contact : System.Web.UI.Page
	{
		protected HtmlForm Form1;
		public Myconfig my=new Myconfig();
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
                Server.Execute("GirlManager_dn.aspx");
			}
		}
	}
}
