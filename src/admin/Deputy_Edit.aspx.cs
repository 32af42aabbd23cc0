/*
 * Shows one union account's Q_Union record, limited to the current host id, and offers three
 * actions on it: setting its isstop state through dplist, changing its password, and deleting it.
 * Page_Load fills the labels on the first request only. The button handlers then read the account
 * id and name back from lbuid and lbAccount, which keep their text across the postback through
 * view state. Each redirect to reurl.aspx first passes its message through the Message cookie.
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
	/// QCHATVADM_Deputy_Edit 的摘要说明。
	/// </summary>
	public class QCHATVADM_Deputy_Edit : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label lbuid;
		protected System.Web.UI.WebControls.Label lbAccount;
		protected System.Web.UI.WebControls.Label lbqq;
		protected System.Web.UI.WebControls.Label lbtel;
		protected System.Web.UI.WebControls.Label lbmail;
		protected System.Web.UI.WebControls.Label lbwebname;
		protected System.Web.UI.WebControls.Label lburl;
		protected System.Web.UI.WebControls.Label lbbank;
		protected System.Web.UI.WebControls.Label lbbankcard;
		protected System.Web.UI.WebControls.Label lbbankname;
		protected System.Web.UI.WebControls.Label lbapy;
		protected System.Web.UI.WebControls.Label lbregtime;
		protected System.Web.UI.WebControls.Label lblasttime;
		protected System.Web.UI.WebControls.Label lbip;
		protected System.Web.UI.WebControls.Label lbsum;
		protected System.Web.UI.WebControls.Label lbunionid;
		protected System.Web.UI.WebControls.TextBox txtpwd;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
		protected System.Web.UI.WebControls.DropDownList dplist;
		protected System.Web.UI.WebControls.Button btnYes;
		protected System.Web.UI.WebControls.Button btnedit;
		protected System.Web.UI.WebControls.Button btnDel;
		QCHAT_Code.MyCache _cache = new QCHAT_Code.MyCache();
	
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if(!Page.IsPostBack)
            {
                // Admin_dn.aspx is run inside this request here on first load. It is run again in
                // each button handler, because Page_Load skips this block on postbacks.
                Server.Execute("Admin_dn.aspx");
                if(Request.QueryString["Uid"]!=null && Request.QueryString["Uid"]!="")
                {

                    QCDB qcdb = new QCDB();
                    // The hostid condition means a uid that belongs to another host returns no row
                    // and takes the read-failure branch below. A non-numeric Uid makes
                    // Convert.ToInt32 throw before the query runs.
                    string strSql="select uid,account,email,regtime,isstop,lasttime,lastip,logsum,isuid,qq,bank,bankcard,bankname,tel,Alipay,website,webDomain from Q_Union where uid="+Convert.ToInt32(Request.QueryString["Uid"])+" and hostid="+dbclass.gethostid();
                    System.Data.DataSet ds =qcdb.GetDataSet(strSql);
                    if(ds.Tables[0].Rows.Count>0)
                    {
                        lbuid.Text=ds.Tables[0].Rows[0]["uid"].ToString();
                        // Text fields are HTML-encoded before display. uid, regtime, lasttime,
                        // logsum and isuid are shown as their plain ToString output.
                        lbAccount.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["account"].ToString());
                        lbmail.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["email"].ToString());
                        lbregtime.Text=ds.Tables[0].Rows[0]["regtime"].ToString();

                        // The stored isstop value has to match one of dplist's item values to be
                        // selected. It is the value that btnYes_Click later submits.
                        dplist.SelectedValue= ds.Tables[0].Rows[0]["isstop"].ToString();
                        lblasttime.Text=ds.Tables[0].Rows[0]["lasttime"].ToString();
                        lbip.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["lastip"].ToString());
                        lbsum.Text=ds.Tables[0].Rows[0]["logsum"].ToString()+" 次";
                        lbunionid.Text=ds.Tables[0].Rows[0]["isuid"].ToString();

                        lbqq.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["qq"].ToString());
                        lbbank.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["bank"].ToString());
                        lbbankcard.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["bankcard"].ToString());
                        lbbankname.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["bankname"].ToString());

                        lbtel.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["tel"].ToString());
                        lbapy.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["Alipay"].ToString());
                        lbwebname.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["website"].ToString());
                        lburl.Text=HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["webDomain"].ToString());

                    }
                    else
                    {
                        _cache.SaveCookie("Message","联盟帐号数据读取失败，正在返回…",1);
                        if(_cache.GetCookie("reurl")==null){_cache.SaveCookie("reurl","Deputy.aspx",1);}
                        Response.Redirect("reurl.aspx");
                    }
                    ds.Clear();
                    ds.Dispose();
                    return;
                }
                // Reached only when Uid is missing or empty, because the branches above always
                // leave through return or a redirect.
                _cache.SaveCookie("Message","联盟帐号数据读取失败，正在返回…",1);
                if(_cache.GetCookie("reurl")==null){_cache.SaveCookie("reurl","Deputy.aspx",1);}
                Response.Redirect("reurl.aspx");
            }
		}

		protected void btnYes_Click(object sender, System.EventArgs e)
		{
			Server.Execute("Admin_dn.aspx");
            
			// lbuid.Text comes back from view state, so this relies on Page_Load having filled it;
			// an empty label makes Convert.ToInt32 throw. Any result above zero counts as success,
			// and zero or below is reported as an unknown failure.
			int r=Stored.QC_41(Convert.ToInt32(lbuid.Text),Convert.ToInt16(dplist.SelectedValue));
            if(r>0)
            {
                // lbAccount.Text already holds the HTML-encoded account, so the message carries
                // the encoded form.
                _cache.SaveCookie("Message","恭喜，联盟帐号"+lbAccount.Text.Trim()+"审核成功！正在返回…",1);
                if(_cache.GetCookie("reurl")==null){_cache.SaveCookie("reurl","Deputy.aspx",1);}
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _cache.SaveCookie("Message","联盟帐号"+lbAccount.Text.Trim()+"审核失败，错误未知！正在返回…",1);
                if(_cache.GetCookie("reurl")==null){_cache.SaveCookie("reurl","Deputy.aspx",1);}
                Response.Redirect("reurl.aspx");
            }
		}

		protected void btnedit_Click(object sender, System.EventArgs e)
		{
            Server.Execute("Admin_dn.aspx");
            // A blank password does nothing. A QC_43 result of zero or less also sets no message
            // and makes no redirect, so in both cases the page simply renders again.
            if(txtpwd.Text.Trim()!="")
            {
                // The trimmed password passes through Myfuncation.Firecode before QC_43 receives
                // it.
                int r=Stored.QC_43(Convert.ToInt32(lbuid.Text),Myfuncation.Firecode(txtpwd.Text.Trim()));
                if(r>0)
                {
				    _cache.SaveCookie("Message","恭喜，联盟帐号"+lbAccount.Text.Trim()+"改密成功！正在返回…",1);
				    if(_cache.GetCookie("reurl")==null){_cache.SaveCookie("reurl","Deputy.aspx",1);}
				    Response.Redirect("reurl.aspx");
                }
            }
		}

		protected void btnDel_Click(object sender, System.EventArgs e)
		{
			Server.Execute("Admin_dn.aspx");
			// A result above zero counts as a successful delete. Otherwise the message states that
			// a union id which already has registered members cannot be deleted.
			int r=Stored.QC_42(Convert.ToInt32(lbuid.Text));
            if(r>0)
            {
                _cache.SaveCookie("Message","恭喜，联盟帐号"+lbAccount.Text.Trim()+"删除成功！正在返回…",1);
                if(_cache.GetCookie("reurl")==null){_cache.SaveCookie("reurl","Deputy.aspx",1);}
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _cache.SaveCookie("Message","联盟帐号"+lbAccount.Text.Trim()+"删除失败，已产生注册会员的联盟ID不允许删除！正在返回…",1);
                if(_cache.GetCookie("reurl")==null){_cache.SaveCookie("reurl","Deputy.aspx",1);}
                Response.Redirect("reurl.aspx");
            }
		}
	}
}
