/*
 * Edits one girl account that belongs to the signed-in manager. Page_Load loads the nickname,
 * welcome text, bank and codot value for the girl named in Acc, but only if her isManager equals
 * the manager's gid. btnEdit_Click sends the cleaned name, an optional password and the notice to
 * Stored.QC_O7, then reports the outcome through cookies and reurl.aspx. CustomValidator1 rejects
 * empty nicknames and nicknames another member already uses.
 */
namespace QCHAT2010v4_Web.GirlManager
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using QCHAT_Code;
	/// <summary>
	///		Girl_Edit 的摘要说明。
	/// </summary>
	public class Girl_Edit : System.Web.UI.Page
	{
		protected HtmlForm Form1;
		protected Label lbAccount;
		protected TextBox txtName;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected CustomValidator CustomValidator1;
		protected TextBox txtpwd;
		protected RegularExpressionValidator RegularExpressionValidator1;
		protected TextBox txtnotic;
		protected Label lbbank;
		protected Label lbco1;
		protected Label lbco2;
		protected Label lbco3;
		protected Button btnEdit;
		private MyCache _cache = new MyCache();

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
                Server.Execute("GirlManager_dn.aspx");
				try
				{
					// If the girl is not found or belongs to another manager, the query returns no
					// rows. Rows[0] then throws, and the catch sends the user to GirlList.aspx.
					string id = Request.QueryString["Acc"];
					if(id!="")
					{
						// 在此处放置初始化页的用户代码
						QCDB qcdb = new QCDB();
						string girlid=Myfuncation.Firecode(id);
						int mg=Convert.ToInt32(qcdb.GetExecuteScalar("select gid from Q_GirlManager where account='"+Session["QCHATGirlManagerCHECK"].ToString()+"'"));

						string SQLText = "select A.manid,A.nickname,B.welcome,B.girlbank,B.codot from Q_member_info A, Q_girl_info B where A.manid=B.girlid and B.isManager="+mg+" and B.girlid='"+girlid+"'";
						DataSet ds = qcdb.GetDataSet(SQLText);

						lbAccount.Text=girlid;
						txtName.Text = ds.Tables[0].Rows[0]["nickname"].ToString();
						txtnotic.Text = ds.Tables[0].Rows[0]["welcome"].ToString();
						
						lbbank.Text = ds.Tables[0].Rows[0]["girlbank"].ToString();
						// codot is split on & and all three parts are read. 'a&b&c' fills the
						// labels, while 'a&b' throws on pco[2] and the catch redirects.
						string co =ds.Tables[0].Rows[0]["codot"].ToString();
						char[] dot={'&'};
						string[] pco=co.Split(dot);
						lbco1.Text=pco[0];
						lbco2.Text=pco[1];
						lbco3.Text=pco[2];

						ds.Clear();
						ds.Dispose();
					}
				}
				catch
				{
					Response.Redirect("GirlList.aspx");
				}
			}
		}

		protected void btnEdit_Click(object sender, System.EventArgs e)
		{
			if(Page.IsValid)
			{
                Server.Execute("GirlManager_dn.aspx");
				string name=Myfuncation.Firecode(this.txtName.Text.Trim());

				string pwd = this.txtpwd.Text.Trim();
				// An empty box leaves pwd empty. Otherwise the text is passed through
				// Stored.Password with MemberSalt before it is sent.
				if(pwd!="")
					pwd=Stored.Password(pwd,Stored.MemberSalt);

				if(name!="")
				{
					// n tells QC_O7 which case applies: 1 when a password was entered, 2 when it
					// was left blank.
					int n=1;
					if(pwd=="")
						n=2;
					string notice=Myfuncation.Firecode(this.txtnotic.Text.Trim());
					// The account comes back from lbAccount, whose text is kept in view state
					// across the postback.
					if(Stored.QC_O7(n,pwd,name,notice,Myfuncation.Firecode(this.lbAccount.Text.Trim()))>0)
					{			
                        _cache.SaveCookie("GMMessage", "恭喜，" + lbAccount.Text.Trim() + "的帐号信息修改成功！正在返回…", 1.0);
                        _cache.SaveCookie("GMreurl", "Girl_Edit.aspx", 1.0);
                        Response.Redirect("reurl.aspx");
					}
					else
					{
                        _cache.SaveCookie("GMMessage", "帐号信息修改失败，你提交的参数有误！正在返回…", 1.0);
                        _cache.SaveCookie("GMreurl", "GirlList.aspx", 1.0);
                        Response.Redirect("reurl.aspx");
					}
				}
			}
		}
		protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
		{
			QCDB qcdb = new QCDB();
			// Fails when a member with a different manid already has the cleaned nickname, or when
			// that name is empty. The girl's own current name passes.
			if(qcdb.GetCount("select count(*) from Q_member_info where nickname='"+Myfuncation.Firecode(this.txtName.Text.Trim())+"' and manid<>'"+this.lbAccount.Text.Trim()+"'")>0||Myfuncation.Firecode(this.txtName.Text.Trim())=="")
			{
				args.IsValid=false;
			}
			else
			{
				args.IsValid =true;
			}	
		}
	}
}
