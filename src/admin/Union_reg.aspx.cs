/*
 * Draws a 24-row HTML table of registrations per hour for one day (did) and one uid (Aid), each
 * row with a green bar as many pixels wide as the count. Page_Load runs Admin_dn.aspx, checks the
 * parameters, then calls hbind once per hour, so each view runs 24 count queries. hbind logs and
 * rethrows failures, and Page_Load answers any error by redirecting to Deputy.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
using MyPaperControls;
//经理人代理=》明细统计(列表1)
namespace QCHAT2010v4_Web
{
	public class QCHATVADM_Union_reg : System.Web.UI.Page
	{
		protected HtmlForm Form1;
		protected Label lbid;
		protected Label lbacc;
		protected Label lbdate;
		protected HtmlGenericControl list;

		//得到代理数据
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				#region 未登陆返回登陆页
				this.Server.Execute("Admin_dn.aspx");
				#endregion

				if((Request.QueryString["did"] != null)&&(Request.QueryString["Aid"] != null))
				{
					try
					{
						string did=Request.QueryString["did"];
						int theID=Convert.ToInt32(Request.QueryString["Aid"]);
						lbid.Text=theID.ToString();
						lbacc.Text=HttpUtility.HtmlEncode(Request.QueryString["Acc"]);
						// did is parsed here only for checking and display; the raw string is what
						// reaches the queries.
						lbdate.Text=Convert.ToDateTime(did+" 23:59:59").ToString("MM月dd日");
					
						//初始化注册量列表
						string reglist="<table border=0 cellpadding=4 cellspacing=1 bgcolor=#e8f3fd rules=all "+
							"style=\"width:100%;border-collapse:collapse;\">";
						reglist+="<tr><th height=22 bgcolor=#F8FBFB scope=col>&nbsp;小时</th><th bgcolor=#F8FBFB scope=col>&nbsp;注册量</th></tr>";
						string regcount="";
						// One row for each clock hour, 0 to 23.
						for(int i=0;i<24;i++)
						{
							//读条
							reglist+="<tr bgcolor=\"#FFFFFF\" onMouseMove=\"javascript:this.bgColor='#EFEFEF';\""
								+"\tonMouseOut=\"javascript:this.bgColor='#FFFFFF';\" height=\"22\"><td style=width:60px;>"+i+"</td><td valign=middle align=left>";
							//得注册量
							regcount=hbind(i,did,theID);
							
							// The count string doubles as the bar width in pixels, so a count of
							// 37 draws a 37px bar followed by the number.
							reglist+="<div style=\"width: "+regcount+"px; line-height:22px; float:left; background-color:#009900\"></div>" 
								+ "<div style=\"float:left; line-height:22px; width:50px;\">&nbsp;" + regcount + "</div>";

							reglist+="</td></tr>";
						}
						reglist+="</table>";
						// The finished markup is assigned once, replacing the placeholder
						// contents.
						list.InnerHtml=reglist;
					}
					catch
					{
						Response.Redirect("Deputy.aspx");
					}
				}
				else
				{
					Response.Redirect("Deputy.aspx");
				}
			}
		}

		//按小时输出当前日期当前帐号的注册量
		private string hbind(int h,string dt,int uid)
		{
			try
			{
				// For h = 9 the text becomes the day followed by 9:00:00, and datediff(hh,
				// Regdate, txtdt) = 0 keeps registrations within that clock hour.
				string txtdt=dt+" "+h+":00:00";
				QCDB db=new QCDB();
				string sql="select count(*) from Q_member_info where datediff(hh,Regdate,'"+txtdt+"')=0 and uid="+uid;
				return db.GetCount(sql).ToString();
			}
			catch (Exception ex)
			{
				Log.error("联盟注册明细", ex.ToString());
				// Rethrowing lets Page_Load's catch stop the whole table and redirect.
				throw;
			}
		}

	}
}
