/*
 * Lists Q_chat_log gift records with their Q_Chat_Type name, newest chatid first and one pager
 * page at a time. Records are scoped to the current host through the member row on the girlid
 * side. An optional group value restricts the chat type, and an optional account, day range or
 * both narrow the rows. Page_Load parses the query string and calls giftbind, which builds
 * matching list and count queries and totals presentPoint for the page. btnso_Click only redirects
 * back here with new filters and keeps the current group.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
using MyPaperControls;

namespace QCHAT2010v4_Web
{
	/// <summary>
	/// QCHATVADM_Gift_Query 的摘要说明。
	/// </summary>
	public class QCHATVADM_Gift_Query : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Label lbsum;
        protected MyPaper MyPaper1;
        protected System.Web.UI.WebControls.TextBox txtAcc;
        protected System.Web.UI.WebControls.TextBox txtBeginDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnso;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if(!Page.IsPostBack)
            {
			    Server.Execute("Admin_dn.aspx");
				int group=0;
				// A missing group gives 0 through Convert.ToInt16(null). A non-numeric or
				// out-of-range value throws, is caught, and also gives 0. Zero and negative values
				// leave the chat type unrestricted.
				try{group=Convert.ToInt16(Request.QueryString["group"]);}catch{group=0;}
				if(Request.QueryString["Acc"]!=null && Request.QueryString["begin"]!=null && Request.QueryString["end"]!=null)
				{
					giftbind(group,Myfuncation.Firecode(Request.QueryString["Acc"]),Myfuncation.Firecode(Request.QueryString["begin"]),Myfuncation.Firecode(Request.QueryString["end"]));
				}	
				else
				{
					giftbind(group,"","","");
				}	
			}			
		}

        private static string SqlText(string value)
        {
            return value==null ? null : value.Replace("'","''");
        }

        protected void giftbind(int group,string Acc,string begin,string end)
        {
			QCDB qcdb=new QCDB(); 
			string str="";
			// str starts with "and" and ends with a space so it can be spliced between conditions.
			// It sits before the hostid clause in the list query and at the end of the count
			// query, which gives the same filter.
			if(group>0){str="and A.chatType="+group+" ";}
			int hostid=dbclass.gethostid();
			string sqlAcc=SqlText(Acc);
			string sqlBegin=SqlText(begin);
			string sqlEnd=SqlText(end);
			string strSql="select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop,C.hostTitel as fz from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and A.chatType=B.chatType "+str+" and D.hostid="+hostid+" order by A.chatid Desc";
			string recsql="select count(*) from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and D.hostid="+hostid+" and A.chatType=B.chatType "+str;
            // The override order matches the exchange query. An account plus both dates keeps this
            // branch, an account alone takes the next one, and both dates alone take the last one.
            // Any other mix keeps the unfiltered default.
            if(Acc!="" && begin!="" && end!="")
            {
				// An account matches on either side of the record, girlid or manid. The host
				// restriction still goes only through the girlid member row via A.girlid=D.manid.
				strSql="select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop,C.hostTitel as fz from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and (A.girlid='"+sqlAcc+"' or A.manid='"+sqlAcc+"') and DATEDIFF(d,A.operationDate, '"+sqlBegin+"')<=0 and DATEDIFF(d,A.operationDate, '"+sqlEnd+"')>=0 and A.chatType=B.chatType "+str+" and D.hostid="+hostid+" order by A.chatid Desc";
			    recsql="select count(*) from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and (A.girlid='"+sqlAcc+"' or A.manid='"+sqlAcc+"') and DATEDIFF(d,A.operationDate, '"+sqlBegin+"')<=0 and DATEDIFF(d,A.operationDate, '"+sqlEnd+"')>=0 and D.hostid="+hostid+" and A.chatType=B.chatType "+str;
            }
            if(Acc!="")
            {
                if(begin=="" || end=="")
                {
				    strSql="select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop,C.hostTitel as fz from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and (A.girlid='"+sqlAcc+"' or A.manid='"+sqlAcc+"') and A.chatType=B.chatType "+str+" and D.hostid="+hostid+" order by A.chatid Desc";
				    recsql="select count(*) from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and (A.girlid='"+sqlAcc+"' or A.manid='"+sqlAcc+"') and D.hostid="+hostid+" and A.chatType=B.chatType "+str;
                }
            }
            if(Acc=="" && begin!="" && end!="")
            {
				strSql="select A.chatid,A.girlid as forpoint,A.manid as getpoint,A.presentPoint,B.typeName,A.operationDate,A.isstop,C.hostTitel as fz from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and DATEDIFF(d,A.operationDate, '"+sqlBegin+"')<=0 and DATEDIFF(d,A.operationDate, '"+sqlEnd+"')>=0 and A.chatType=B.chatType "+str+" and D.hostid="+hostid+" order by A.chatid Desc";
				recsql="select count(*) from Q_chat_log A,Q_Chat_Type B,Q_Host_Class C,Q_member_info D where A.girlid=D.manid and D.hostid=C.hid and DATEDIFF(d,A.operationDate, '"+sqlBegin+"')<=0 and DATEDIFF(d,A.operationDate, '"+sqlEnd+"')>=0 and D.hostid="+hostid+" and A.chatType=B.chatType "+str;
            }
			MyPaper1.RecordCount= qcdb.GetCount(recsql); 
		    // group, Acc, begin and end all go into the pager URL so each page link repeats the
		    // same filters.
		    MyPaper1.PageUrl="?group="+group+"&Acc="+HttpUtility.UrlEncode(Acc)+"&begin="+begin+"&end="+end+"&"; 
			System.Data.DataSet ds =new DataSet();
			SqlDataAdapter adapter=qcdb.GetDataAdapter(strSql);
			// Only the current page's rows are loaded, while the total counted by recsql drives
			// the pager.
			adapter.Fill(ds,MyPaper1.DataSet_StartIndex,MyPaper1.PageSize,"FlowerList");    
			int sum=0;
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				// Rows whose isstop is not 0 are left out of the total. For page rows of 30 and 20
				// points where the 20-point row has isstop 1, the label shows 30.
				if(ds.Tables[0].Rows[i]["isstop"].ToString()=="0")
				{
					sum=sum+Convert.ToInt32(ds.Tables[0].Rows[i]["presentPoint"]);
				}
			}
			lbsum.Text="当前页礼物点数统计:"+sum+"K币";
			Repeater1.DataSource= ds;
			Repeater1.DataBind(); 
			ds.Clear();
			ds.Dispose();
			adapter.Dispose();
        }

		protected void btnso_Click(object sender, System.EventArgs e)
		{
			string Acc=Myfuncation.Firecode(txtAcc.Text.Trim());
			string begin=Myfuncation.Firecode(txtBeginDate.Text.Trim());
			string end=Myfuncation.Firecode(txtEndDate.Text.Trim());
			if(Acc!="" || begin!="" && end!="")
			{
				int group=0;
				// The group comes from the current URL rather than a form field. A search
				// therefore keeps the group the page was opened with, or 0 if that value is
				// missing or invalid.
				try{group=Convert.ToInt16(Request.QueryString["group"]);}catch{group=0;}
				Response.Redirect("Gift_Query.aspx?group="+group+"&Acc="+HttpUtility.UrlEncode(Acc)+"&begin="+begin+"&end="+end+"&PageNo=1");
			}
		}
	}
}
