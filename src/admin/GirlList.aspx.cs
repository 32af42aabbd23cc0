/*
 * Lists the members whose Q_girl_info.isManager equals the Mid query value, with their remaining
 * points from Q_member_balance, newest registration first and one pager page at a time. Row
 * commands jump to the exchange and gift query pages filtered to one account.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using QCHAT_Code;
using MyPaperControls;

namespace QCHAT2010v4_Web
{
	/// <summary>
	/// QCHATVADM_GirlList 的摘要说明。
	/// </summary>
	public class QCHATVADM_GirlList : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected MyPaper MyPaper1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if(!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
				
                try
                {
				    // A missing Mid converts to 0 and lists members with isManager 0. A
				    // non-numeric value throws, as does any failure inside BindbyMG, and both send
				    // the user to GirlManager.aspx.
				    int mid=Convert.ToInt32(Request.QueryString["Mid"]);
				    BindbyMG(mid);
                }
                catch
                {
                    Response.Redirect("GirlManager.aspx");
			    }

			}

		}
		private void BindbyMG(int manager)
		{
			QCDB qcdb=new QCDB(); 
			// The count query repeats the same joins and isManager condition, so the pager total
			// matches the listed rows.
			string strSql="select A.manid as userid,A.nickname as thename,B.remainPoint as Point,A.Regdate,A.lastlogindate as lastdt,A.loginip as theip,A.isstop,C.gid from Q_member_info A, Q_member_balance B,Q_girl_info C where A.manid=C.girlid and C.isManager="+manager+" and A.manid=B.manid order by A.Regdate Desc";
			int RecordCount= qcdb.GetCount("select count(*) from Q_member_info A, Q_member_balance B,Q_girl_info C where A.manid=C.girlid and C.isManager="+manager+" and A.manid=B.manid"); 
			MyPaper1.RecordCount=RecordCount;
			System.Data.DataSet ds =new DataSet();
			SqlDataAdapter adapter=qcdb.GetDataAdapter(strSql);
			adapter.Fill(ds,MyPaper1.DataSet_StartIndex,MyPaper1.PageSize,"MemberList");  
			Repeater1.DataSource= ds;
			Repeater1.DataBind(); 
			ds.Clear();
			ds.Dispose();
			adapter.Dispose();
		}

		protected void duidd_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
		{
		    // CommandName carries the account id. The empty begin and end make Exchange_Query run
		    // its account-only search from the first page.
		    string account=Convert.ToString(e.CommandName);
		    Response.Redirect("Exchange_Query.aspx?Acc="+account+"&begin=&end=&PageNo=1");		    
		}

		protected void gift_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
		{
		    string account=Convert.ToString(e.CommandName);
		    // group=0 leaves the gift query unrestricted by chat type, and the empty dates again
		    // select the account-only search.
		    Response.Redirect("Gift_Query.aspx?group=0&Acc="+account+"&begin=&end=&PageNo=1");
		}
	}
}
