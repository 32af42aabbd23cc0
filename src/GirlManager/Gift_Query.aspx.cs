/*
 * Lists gift records from Q_chat_log, with their type names, for girls under the signed-in
 * manager. The list can be filtered by chat type group, girl account and date range. Page_Load
 * looks up the manager's gid, reads the group parameter and passes all filters to giftbind. That
 * method builds list and count queries, loads one page through MyPaper1, totals presentPoint and
 * binds Repeater1. btnso_Click carries the current group into a redirect back to page 1.
 */
namespace QCHAT2010v4_Web
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using MyPaperControls;
	using QCHAT_Code;
	/// <summary>
	///		GirlManager_Gift_Query 的摘要说明。
	/// </summary>
	public class GirlManager_Gift_Query : System.Web.UI.Page
	{
		protected HtmlForm Form1;
		protected Repeater Repeater1;
		protected Label lbsum;
		protected MyPaper MyPaper1;
		protected TextBox txtAcc;
		protected TextBox txtBeginDate;
		protected TextBox txtEndDate;
		protected Button btnso;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
                Server.Execute("GirlManager_dn.aspx");
				QCDB qcdb = new QCDB();
				int mg=Convert.ToInt32(qcdb.GetExecuteScalar("select gid from Q_GirlManager where account='"+Session["QCHATGirlManagerCHECK"].ToString()+"'"));
				// A missing group gives 0, because Convert.ToInt16 returns 0 for null. Non-numeric
				// or out-of-range text throws and is caught, also giving 0, which means no type
				// filter.
				int group=0;
				try
				{
					 group = Convert.ToInt16(Request.QueryString["group"]);
				}
				catch
				{
					group=0;
				}
			
				if(Request.QueryString["Acc"]!=null && Request.QueryString["begin"]!=null && Request.QueryString["end"]!=null)
				{
					giftbind(group,Myfuncation.Firecode(Request.QueryString["Acc"]),Myfuncation.Firecode(Request.QueryString["begin"]),Myfuncation.Firecode(Request.QueryString["end"]),mg);
				}
				else
				{
					giftbind(group,"","","",mg);
				}
			}
		}
		/// <summary>
		///  礼物查询
		/// </summary>
		protected void giftbind( int group,string Acc ,string begin, string end, int manager)
		{
			QCDB qcdb =new QCDB();
			string strgroup="";
			// Only positive groups add a filter. The fragment ends with a space because order by
			// may follow directly.
			if(group>0)
			{
				strgroup="and A.chatType="+group+" ";
			}
			//默认查询不加组，时间
			string SQLText = "select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop from Q_chat_log A,Q_Chat_Type B,Q_girl_info C where A.girlid=C.girlid and C.isManager="+manager+" and A.chatType=B.chatType and A.chatType<12 "+strgroup+" order by A.chatid Desc";
			string AllRcdCountSQLText = "select count(*) from Q_chat_log A,Q_Chat_Type B,Q_girl_info C where A.girlid=C.girlid and C.isManager="+manager+" and A.chatType=B.chatType and A.chatType<12 "+strgroup;

			// The variant is chosen the same way as in Exchange_Query: account plus both dates,
			// account alone when a date is empty, or both dates alone. Anything else keeps the
			// default.
			if(Acc!="" &&  begin!="" && end!="")
			{
				// Acc is matched against A.girlid, the same column that is joined to Q_girl_info
				// for the manager check.
				SQLText="select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop from Q_chat_log A,Q_Chat_Type B,Q_girl_info C where A.girlid=C.girlid and C.isManager="+manager+" and A.girlid='"+Acc+"' and DATEDIFF(d,A.operationDate, '"+begin+"')<=0 and DATEDIFF(d,A.operationDate, '"+end+"')>=0 and A.chatType=B.chatType and A.chatType<12 "+strgroup+" order by A.chatid Desc";
				AllRcdCountSQLText="select count(*) from Q_chat_log A,Q_Chat_Type B,Q_girl_info C where A.girlid=C.girlid and C.isManager="+manager+" and A.girlid='"+Acc+"' and DATEDIFF(d,A.operationDate, '"+begin+"')<=0 and DATEDIFF(d,A.operationDate, '"+end+"')>=0 and A.chatType=B.chatType and A.chatType<12 "+strgroup;
			}
			if(Acc!="")
			{
				if(begin=="" || end=="")
				{
					SQLText="select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop from Q_chat_log A,Q_Chat_Type B,Q_girl_info C where A.girlid=C.girlid and C.isManager="+manager+" and A.girlid='"+Acc+"' and A.chatType=B.chatType and A.chatType<12 "+strgroup+" order by A.chatid Desc";
					AllRcdCountSQLText="select count(*) from Q_chat_log A,Q_Chat_Type B,Q_girl_info C where A.girlid=C.girlid and C.isManager="+manager+" and A.girlid='"+Acc+"' and A.chatType=B.chatType and A.chatType<12 "+strgroup;
				}
			}
			if(Acc=="" && begin!="" && end!="")
			{
				SQLText="select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop from Q_chat_log A,Q_Chat_Type B,Q_girl_info C where A.girlid=C.girlid and C.isManager="+manager+" and DATEDIFF(d,A.operationDate, '"+begin+"')<=0 and DATEDIFF(d,A.operationDate, '"+end+"')>=0 and A.chatType=B.chatType and A.chatType<12 "+strgroup+" order by A.chatid Desc";
				AllRcdCountSQLText="select count(*) from Q_chat_log A,Q_Chat_Type B,Q_girl_info C where A.girlid=C.girlid and C.isManager="+manager+" and DATEDIFF(d,A.operationDate, '"+begin+"')<=0 and DATEDIFF(d,A.operationDate, '"+end+"')>=0 and A.chatType=B.chatType and A.chatType<12 "+strgroup;
			}

			int AllRcdCount =qcdb.GetCount(AllRcdCountSQLText);
			MyPaper1.RecordCount=AllRcdCount;
			// group is kept in PageUrl so moving between pages keeps the type filter.
			this.MyPaper1.PageUrl = "?group="+group+"&Acc="+HttpUtility.UrlEncode(Acc)+"&begin="+begin+"&end="+end+"&";
			DataSet ds = new DataSet();
			SqlDataAdapter sda =qcdb.GetDataAdapter(SQLText);
			sda.Fill(ds,MyPaper1.DataSet_StartIndex,MyPaper1.PageSize,"FlowerList");
			
			int sumpoint=0;
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				// Every row on the page is added, including those with isstop set. Rows with 10,
				// 20 and 5 give 35.
				sumpoint+=System.Convert.ToInt32(ds.Tables[0].Rows[i]["presentPoint"]);
			}
			this.lbsum.Text="当前页礼物点数统计:"+sumpoint+"V币";
		
			this.Repeater1.DataSource = ds;
			this.Repeater1.DataBind();

			ds.Clear();
			ds.Dispose();
			sda.Dispose();
		}

		protected void btnso_Click(object sender, System.EventArgs e)
		{			
			string userid= Myfuncation.Firecode(this.txtAcc.Text.Trim());
			string begindate = Myfuncation.Firecode(this.txtBeginDate.Text.Trim());
			string enddate = Myfuncation.Firecode(this.txtEndDate.Text.Trim());
			if(userid!="" || (begindate!="" && enddate!=""))
			{
				int group=0;
				try
				{
					// group is read from the current URL rather than a form field, so a search
					// keeps the type the page was opened with.
					group = Convert.ToInt16(Request.QueryString["group"]);
				}
				catch
				{
					group=0;
				}
			
				Response.Redirect("Gift_Query.aspx?group="+group+"&Acc="+HttpUtility.UrlEncode(userid)+"&begin="+begindate+"&end="+enddate+"&PageNo=1");
			}
		}
	}
}
