/*
 * Serves the home page and its login form. On first load it runs blank.aspx and sends the browser
 * to the installer when the install.luck marker file is missing from the application root. Hosts
 * listed in my.cpsurl go to their /Union/ path; everyone else sees either the logged-in panel or
 * the login panel. The login button checks the one-time verification code and the salted password
 * hash, opens the session, and flags expired paid levels through Stored.QC_17. It then goes to
 * MemberCenter.aspx or the rurl query target.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using QCHAT_Code;

namespace QCHAT2010v4_Web
{
    public partial class _Default : System.Web.UI.Page
    {
        public Myconfig my = new Myconfig();
        MyCache _cache = new MyCache();
		protected void Page_Load(object sender, EventArgs e)
		{
            if (!this.Page.IsPostBack)
            {
                // blank.aspx runs its IP block-list check inside this request, before any of this
                // page's own logic.
                Server.Execute("blank.aspx");
                // The marker file sits in the application's physical root, and its absence alone
                // is what counts as not installed.
                string isinstall = System.Web.HttpContext.Current.Server.MapPath(System.Web.HttpContext.Current.Request.ApplicationPath + "/") + "install.luck";
                if (!System.IO.File.Exists(isinstall))
                {
                    Response.Redirect("install/install.aspx",false);
                }
                else
                {
                    try
                    {
                        //分站同一服务器，且分站使用主域名www，在系统讨论区话题帖子链接错误： 避免域名混淆
                        string tmpcpsurl = this.my.cpsurl;
                        // cpsurl is a comma-separated host list; the request host must equal an
                        // entry exactly to match.
                        string[] cpsurlArray = tmpcpsurl.Split(',');
                        bool isCPS = false;
                        foreach (string cps in cpsurlArray)
                        {
                            if (HttpContext.Current.Request.Url.Host.ToString() == cps)
                            {//是CPS地址
                                // Redirect with false does not end the response, so this flag is
                                // what keeps the login panels from being set up for a CPS host.
                                isCPS = true;
                                Response.Redirect("http://" + cps + "/Union/", false);
                            }
                        }
                        if (!isCPS)
                        {
                            // A non-null login session value means the visitor is logged in, and
                            // the account id is shown in Panel2.
                            if (_cache.GetSession("qchat2009userloginck") != null)
                            {//显示已登陆的
                                Panel1.Visible = false;
                                Panel2.Visible = true;
                                this.lbacc.Text = _cache.GetSession("qchat2009userloginck");
                            }
                            else
                            {
                                //显示登陆
                                Panel1.Visible = true;
                                Panel2.Visible = false;
                                // Prefills the user name from the remembered-account cookie
                                // written at login.
                                if (_cache.GetCookie("priterix.Com") != null)
                                {
                                    UserName.Text = _cache.GetCookie("priterix.Com");
                                }
                            }
                        }
                    }
                    catch (Exception ext)
                    {
                    	//写入系统错误日址
                        Log.error("首页", ext.ToString());
                    }
                }
            }
		}

        protected void ibtnyes_Click(object sender, ImageClickEventArgs e)
        {//用户登陆
            try
            {
                // The name passes through Myfuncation.Firecode and is lowercased, so the SQL
                // lookup, the session and the cookie all use that form.
                string name = Myfuncation.Firecode(this.UserName.Text.Trim()).ToLower();
                string pwd = Stored.Password(this.PassWord.Text.Trim(), Stored.MemberSalt);
                // Input is upper-cased before comparison with the session CheckCode, so a
                // lower-case entry can only match an upper-case stored code.
                string checkpwd = this.thecode.Text.Trim().ToUpper();
                if (name == "" || pwd == "")
                {
                    Response.Write("<script language='javascript'>alert('用户帐号密码或验证码不能为空!')</script>");
                }
                else
                {
                    string cKey = this._cache.GetSession("CheckCode");
                    // Removing the code before comparing means a wrong guess also uses it up. A
                    // missing session value can never equal the non-null input, so the check
                    // fails.
                    this._cache.DelSession("CheckCode");//验证码只用一次
                    if (checkpwd == cKey)
                    {
                        string SQLString = "select count(*) from Q_member_info where manid='" + name + "' and passwd='" + pwd + "'";
                        QCDB okmy = new QCDB();
                        if (okmy.GetCount(SQLString) > 0)
                        {//说明用户名密码正确
                            //更新用户缓存时间
                            _cache.AddSession("qchat2009userloginck", name, 360);
                            // This second session value holds the Firecode form of the plain
                            // password text, not the salted hash; ggshow.aspx hands it back for
                            // type 3 requests.
                            _cache.AddSession("qchat2009userpwd", Myfuncation.Firecode(this.PassWord.Text.Trim()), 360);
                            if (cb1.Checked)
                            {
                                //记住帐户保存Cookie 720小时
                                _cache.SaveCookie("priterix.Com", name, 720);
                            }
                            else
                            {
                                _cache.SaveCookie("priterix.Com", name, 0);
                            }
                            // Joins member and balance rows on manid. Rows[0] assumes both exist,
                            // and a missing row throws into the catch below.
                            string SQLString2 = "select A.Qlevle,B.paytype,B.payover,B.remainPoint from Q_member_info A,Q_member_balance B where A.manid=B.manid and A.manid='" + name + "'";
                            DataSet mydt = okmy.GetDataSet(SQLString2);
                            int mylevel = Convert.ToInt16(mydt.Tables[0].Rows[0]["Qlevle"]);
                            string mytips = "";
                            // Only levels 2 to 5 have an expiry check. Level 2 is measured in days
                            // and levels 3-5 in months, each against payover.
                            if (mylevel > 1 && mylevel < 6)
                            {
                                long daycount = 0;
                                switch (mylevel)
                                {
                                    case 2:
                                        daycount = Myfuncation.DateDiff(Myfuncation.DateInterval.Day, Convert.ToDateTime(mydt.Tables[0].Rows[0]["payover"]), System.DateTime.Now);
                                        // A DateDiff result of 0 or more between payover and now
                                        // is treated as expired, so a payover falling on today
                                        // already counts. QC_17 then runs for the account and a
                                        // tip is queued.
                                        if (daycount >= 0)
                                        {
                                            Stored.QC_17(name);
                                            mytips = "您的试看时间已过期；";
                                        }
                                        break;
                                    case 3:
                                        // The month interval is used here, so the comparison is by
                                        // month rather than by day.
                                        daycount = Myfuncation.DateDiff(Myfuncation.DateInterval.Month, Convert.ToDateTime(mydt.Tables[0].Rows[0]["payover"]), System.DateTime.Now);
                                        if (daycount >= 0)
                                        {
                                            Stored.QC_17(name);
                                            mytips = mytips + "您的VIP包年时间已过期；";
                                        }
                                        break;
                                    case 4:
                                        daycount = Myfuncation.DateDiff(Myfuncation.DateInterval.Month, Convert.ToDateTime(mydt.Tables[0].Rows[0]["payover"]), System.DateTime.Now);
                                        if (daycount >= 0)
                                        {
                                            Stored.QC_17(name);
                                            mytips = mytips + "您的富豪包年时间已过期；";
                                        }
                                        break;
                                    case 5:
                                        daycount = Myfuncation.DateDiff(Myfuncation.DateInterval.Month, Convert.ToDateTime(mydt.Tables[0].Rows[0]["payover"]), System.DateTime.Now);
                                        if (daycount >= 0)
                                        {
                                            Stored.QC_17(name);
                                            mytips = mytips + "您的超级富豪包年时间已过期；";
                                        }
                                        break;
                                    default:
                                        break;
                                }

                            }
                            mydt.Clear();
                            mydt.Dispose();
                            string rurl = "";
                            // An empty or missing rurl sends the user to MemberCenter.aspx. A
                            // pending tip is shown with a script alert plus location.replace,
                            // because a server redirect would skip the alert.
                            if (Request.QueryString["rurl"] == "" || Request.QueryString["rurl"] == null)
                            {
                                if (mytips != "")
                                {
                                    Response.Write("<script>alert('" + mytips + "');location.replace('MemberCenter.aspx')</script>");
                                }
                                else
                                {
                                    Response.Redirect("MemberCenter.aspx", false);
                                }
                            }
                            else
                            {
                                rurl = Request.QueryString["rurl"];
                                if (mytips != "")
                                {
                                    Uri target;//只转向 http 地址，写入脚本前转义
                                    // TryCreate resolves rurl against the current request URL, so
                                    // relative paths work. A failed parse or a scheme not starting
                                    // with http falls back to MemberCenter.aspx.
                                    if (!Uri.TryCreate(Request.Url, rurl, out target) || !target.Scheme.StartsWith("http")) rurl = "MemberCenter.aspx";
                                    Response.Write("<script>alert('" + mytips + "');location.replace('" + HttpUtility.JavaScriptStringEncode(rurl) + "')</script>");
                                }
                                else
                                {
                                    Response.Redirect(rurl, false);
                                }
                            }
                        }
                        else
                        {
                            // The used verification code has already been removed from the
                            // session, so the reload needs a new one before the next attempt.
                            Response.Write("<script language='javascript'>alert('用户名密码错误!');window.document.location.href='Default.aspx';</script>");
                        }
                    }
                    else
                    {
                        Response.Write("<script language='javascript'>alert('您输入的验证码不正确!');window.document.location.href='Default.aspx';</script>");
                    }
                }

            }
            catch (Exception ext)
            {
                //写入系统错误日址
                Log.error("首页用户登陆", ext.ToString());
            }
        }
    }
}
