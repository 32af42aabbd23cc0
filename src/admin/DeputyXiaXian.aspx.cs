/*
 * For the union account whose id arrives as Uid, builds a table of the other Q_Union accounts
 * linked to it through isuid, with each one's unsettled and settled commission totals from
 * Q_Union_Billing. The table HTML is assembled as a string and written into xxlist. When no linked
 * account exists, a message cookie is stored and the page hands off to reurl.aspx. With no Uid, it
 * redirects to Deputy.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;

namespace QCHAT2010v4_Web
{
	/// <summary>
	/// QCHATVADM_DeputyXiaXian 的摘要说明。
	/// </summary>
	public class QCHATVADM_DeputyXiaXian : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl xxlist;
		QCHAT_Code.MyCache _cache = new QCHAT_Code.MyCache();
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if(!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                if(Request.QueryString["Uid"]!=null && Request.QueryString["Uid"]!="")
                {
                    QCDB qcdb = new QCDB();
                    // Convert.ToInt32 throws on a non-numeric Uid, and nothing here catches it.
                    // The uid<> condition drops the account itself, so only other uids that point
                    // to it are listed.
                    string strSql="select uid,account from Q_Union where isuid="+Convert.ToInt32(Request.QueryString["Uid"])+" and uid<>"+Convert.ToInt32(Request.QueryString["Uid"]);
                    System.Data.DataSet ds =qcdb.GetDataSet(strSql);
                    if(ds.Tables[0].Rows.Count>0)
                    {
                        GetServerSet serverset = new GetServerSet();
                        // cpsbd is scaled to a percentage for display only: 0.25 becomes 25 and is
                        // shown as ×25%. The summed amounts themselves are never multiplied.
                        double cpsbd=serverset.cpsbd*100;
                        string cpsbdper=cpsbd.ToString();
                        string outStr="";
                        outStr+="<table width=\"100%\" border=\"0\" cellpadding=\"1\" cellspacing=\"1\" align=\"center\" class=\"tbtitle\" style=\"background:#e8f3fd\">";
						outStr+="<tr align=\"center\" bgcolor=\"#F8FBFB\" height=\"22\">";
						outStr+="<td>编号</td><td>关联联盟ID</td><td>可结算联盟佣金</td><td>已结算联盟佣金</td></tr>";
                        for(int i=0;i<ds.Tables[0].Rows.Count;i++)
                        {
                            // Two scalar queries run for each linked account. The first sums
                            // bpmoney over unsettled rows that also have bzt=1; the second sums
                            // settled rows whatever their bzt. isnull makes an account with no
                            // billing rows return 0 rather than NULL.
                            string sql1="select isnull(sum(bpmoney),0) from Q_Union_Billing where isClear=0 and bzt=1 and uid="+ds.Tables[0].Rows[i]["uid"];
                            string sql2="select isnull(sum(bpmoney),0) from Q_Union_Billing where isClear=1 and uid="+ds.Tables[0].Rows[i]["uid"];
                            string n1=qcdb.GetExecuteScalar(sql1);
                            string n2=qcdb.GetExecuteScalar(sql2);
                            // Only a total whose text differs from "0" gets the red rate suffix,
                            // so a zero total prints as a bare 0.
                            if(n1!="0"){n1=n1+"<font color=red>×"+cpsbdper+"%</font>";}
                            if(n2!="0"){n2=n2+"<font color=red>×"+cpsbdper+"%</font>";}
                    	    outStr+="<tr align='center' bgcolor=\"#FFFFFF\" onMouseMove=\"javascript:this.bgColor='#EFEFEF';\" onMouseOut=\"javascript:this.bgColor='#FFFFFF';\" height=\"22\">";
						    outStr+="<td>"+ds.Tables[0].Rows[i]["uid"]+"</td>";
						    outStr+="<td>"+HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[i]["account"]))+"</td>";
						    outStr+="<td>"+n1+"</td>";
						    outStr+="<td>"+n2+"</td>";
						    outStr+="</tr>";
                        }
						outStr+="<tr align=\"right\" bgcolor=\"#e8f3fd\">";
						outStr+="<td height=\"20\" colspan=\"10\" align=\"center\">";
						outStr+="</td></tr></table>";
						xxlist.InnerHtml=outStr;
                    }
                    else
                    {
                        _cache.SaveCookie("Message","此联盟帐号无关联下线资料，正在返回…",1);
				        // reurl is written only when absent, so a return target already stored by
				        // another page wins over Deputy.aspx.
				        if(_cache.GetCookie("reurl")==null){_cache.SaveCookie("reurl","Deputy.aspx",1);}
				        Response.Redirect("reurl.aspx");
                    }
                    ds.Clear();
                    ds.Dispose();
                    // Returning here keeps the found path from falling through to the Deputy.aspx
                    // redirect below. In the not-found path, Response.Redirect has already ended
                    // the request before this point.
                    return;
                }
                Response.Redirect("Deputy.aspx");
            }
		}
	}
}
