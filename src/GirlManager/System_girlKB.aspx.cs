/*
 * Lists girls under the signed-in manager whose remainPoint is over 10000, with each girl's duidot
 * rate and computed cash value, and lets the manager submit an exchange request for a listed girl.
 * dd_Click uses the command name as the id for Stored.QC_49. On a positive result it redirects
 * through reurl.aspx to Exchange_Query.aspx.
 */
namespace QCHAT2010v4_Web.GirlManager
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using MyPaperControls;
	using QCHAT_Code;
	/// <summary>
	///		System_girlKB 的摘要说明。
	/// </summary>
	public class System_girlKB : System.Web.UI.Page
	{
		protected HtmlForm Form1;
		protected Repeater Repeater1;
		protected MyPaper MyPaper1;
		private MyCache _cache = new MyCache();

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
                Server.Execute("GirlManager_dn.aspx");
				QCDB qcdb = new QCDB();
				int mg=Convert.ToInt32(qcdb.GetExecuteScalar("select gid from Q_GirlManager where account='"+Session["QCHATGirlManagerCHECK"].ToString()+"'"));
				BindbyMG(mg);
			}
		}

		private void BindbyMG(int manager)
		{
			QCDB qcdb =new QCDB();
            // duirmb is remainPoint*duidot/10000, so 25000 points at duidot 80 gives 200. Rows are
            // sorted by most points first, then by gid.
            string SQLText = "select A.manid as userid,A.remainPoint as Point,B.duidot,(A.remainPoint*B.duidot/10000) as duirmb from Q_member_balance A,Q_girl_info B where A.remainPoint>10000 and A.manid=B.girlid and B.isManager="+manager+" order by A.remainPoint Desc,B.gid asc";
			// The count uses the same where clause as the list, so the pager total matches the
			// rows.
			int AllRcdCount =qcdb.GetCount("select count(*) from Q_member_balance A,Q_girl_info B where A.remainPoint>10000 and A.manid=B.girlid and B.isManager="+manager);
			MyPaper1.RecordCount=AllRcdCount;

			DataSet ds = new DataSet();
			SqlDataAdapter sda =qcdb.GetDataAdapter(SQLText);
			sda.Fill(ds,MyPaper1.DataSet_StartIndex,MyPaper1.PageSize,"mmList");
			
			this.Repeater1.DataSource = ds;
			this.Repeater1.DataBind();

			ds.Clear();
			ds.Dispose();
			sda.Dispose();
		}

		protected void dd_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
		{
		
            Server.Execute("GirlManager_dn.aspx");
			// The command name is used as the id passed to QC_49. A result of zero or less does
			// nothing, and the page stays as it is.
			string id=System.Convert.ToString(e.CommandName);
			int n=Stored.QC_49(id);
			if(n>0)
			{
                _cache.SaveCookie("GMMessage", "恭喜，提交主播兑点申请成功！正在返回…", 1.0);
                _cache.SaveCookie("GMreurl", "Exchange_Query.aspx", 1.0);
                Response.Redirect("reurl.aspx");
			}
		}
	}
}
