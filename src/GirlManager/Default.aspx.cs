/*
 * Handles the manager login post. It checks the one-time captcha against the session, then looks
 * up the account and transformed password in Q_GirlManager, keeping only rows with isstop 0. On a
 * match it records the login through Stored.QC_13, stores the account in session and in a cookie,
 * builds a last-login message and fills the public fields urltop, urleft and urright. Failures
 * store a message and a return page in cookies and redirect to reurl.aspx.
 */
namespace QCHAT2010v4_Web
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using QCHAT_Code;
	/// <summary>
	///		GirlManager_Default 的摘要说明。
	/// </summary>
	public class GirlManager_Default : System.Web.UI.Page
	{
	
		public string urltop = "";
		public string urleft = "";
		public string urright = "";
		private MyCache _cache = new MyCache();
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// An expiry in the past plus the no-cache headers keep browsers and proxies from
			// reusing the page, so each visit repeats the login check.
			Response.Expires=0; 
			Response.ExpiresAbsolute=System.DateTime.Now.AddDays(-1); 
			Response.AddHeader("pragma","no-cache");   
			Response.AddHeader("cache-control","private");   
			Response.CacheControl="no-cache";
			//控制不允许缓存代码结束
			if(!IsPostBack)
			{
				try
				{
					// All three form fields must be present. A direct visit without them is sent
					// to login.html.
					if (Request.Form["LoginID"] != null && Request.Form["LoginPWD"] != null && Request.Form["LogCode"] != null)
					{
						string login_id = Myfuncation.Firecode(Request.Form["LoginID"]);
						string login_pwd = Stored.Password(Request.Form["LoginPWD"],Stored.BackSalt);
						// The typed code is upper-cased, so lower-case input still matches an
						// upper-case stored code.
						string chkCode=Request.Form["LogCode"].ToUpper();
						string cKey=_cache.GetSession("CheckCode");
						// The code is deleted before the comparison, so a wrong attempt also uses
						// it up.
						_cache.DelSession("CheckCode");//验证码只用一次
						
						if(chkCode!=cKey)
						{
                            _cache.SaveCookie("GMMessage", "登陆失败，您输入的验证码不正确！正在返回…", 1.0);
                            _cache.SaveCookie("GMreurl", "login.html", 1.0);
                            Response.Redirect("reurl.aspx");
						}
						else
						{
							string strsql="select lasttime,lastip,logsum from Q_GirlManager where account='"+login_id+"' and password='"+login_pwd+"' and isstop=0";

							QCDB qcdb=new QCDB();
							DataSet ds =qcdb.GetDataSet(strsql);
							if(ds.Tables[0].Rows.Count > 0)
							{
								string textMessage="";
								// A null or empty lasttime counts as a first login. Otherwise the
								// format M月d日 HH:mm gives the month and day without leading zeros
								// and a 24-hour time.
								if(ds.Tables[0].Rows[0]["lasttime"]!=null && ds.Tables[0].Rows[0]["lasttime"].ToString()!="")
								{
									DateTime LLT=Convert.ToDateTime(ds.Tables[0].Rows[0]["lasttime"]);
									string llt=LLT.ToString("M月d日 HH:mm");
									textMessage="，上次登陆："+llt+"，登陆IP："+ds.Tables[0].Rows[0]["lastip"].ToString()+"，共"+ds.Tables[0].Rows[0]["logsum"].ToString()+"次。";
								}
								else
								{
									textMessage="，这是您第一次登陆，欢迎您使用主播经理人管理系统！";
								}

                                _cache.SaveCookie("GMtxt", textMessage, 0.0);
								ds.Clear();
								ds.Dispose();

								// Called only after a matching row is found, with the client
								// address and the constant 2.
								Stored.QC_13(login_id,Request.UserHostAddress,2);

								// The account is stored both in session, which later pages read
								// under this key, and in the QCHATGirlManagerCHECK1 cookie.
								_cache.AddSession("QCHATGirlManagerCHECK",login_id);//session
                                _cache.SaveCookie("QCHATGirlManagerCHECK1", login_id, 0.0);
								urltop="indexTop.aspx";
								urleft="indexLeft.aspx";
								urright="GirlList.aspx";
							}
							else
							{
                                _cache.SaveCookie("GMMessage", "登陆失败，您输入的帐密不正确或帐号被限制！正在返回…", 1.0);
                                _cache.SaveCookie("GMreurl", "login.html", 1.0);
                                // Passing false ends the response without throwing, so the catch
                                // block below is not entered.
                                Response.Redirect("reurl.aspx", false);
							}
						}
					}
					else
					{
						Response.Redirect("login.html",false);
					}
				}
				catch(Exception exc)
				{
					// Any failure, including database errors, is only logged, and the page then
					// renders with empty URL fields.
					Log.error("主播经理人登陆", exc.ToString());
				}
			}
		}
	}
}
