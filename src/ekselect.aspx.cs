/*
 * Sends the logged-in account to the online payment gateway for an amount chosen by the pay
 * request value. First load shows the account and the amount dbclass.checkmoney yields for pay, or
 * returns to UserPay.aspx when pay is absent. The button validates the amount again, takes the
 * merchant id and key from appSettings or GetServerSet, and records an unpaid order through
 * Stored.QC_O1. It then redirects to the oneZfURL address with the signed parameters in the query
 * string. Every failure path, exceptions included, ends at UserPay.aspx.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Web
{
    public partial class ekselect : System.Web.UI.Page
    {
        public Myconfig my = new Myconfig();
        MyCache _cache = new MyCache();
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
                Response.AddHeader("Pragma", "No-Cache");
                Response.Buffer = true;
                Response.ExpiresAbsolute = System.DateTime.Now.AddSeconds(-1);
                Response.Expires = 0;
                Response.CacheControl = "no-cache";
                Server.Execute("Login_dn.aspx");
                // Request["pay"] searches the query string, form, cookies and server variables, so
                // pay can arrive through any of them.
                if (Request["pay"] != null)
                {
                    string _acc = _cache.GetSession("qchat2009userloginck");
                    double fee = dbclass.checkmoney(Request["pay"].Trim());
                    string money = fee.ToString();
                    this.lbacc.Text = "[当前充值帐号：" + _acc + "] &nbsp;充值金额："+money+"元";
                   
                }
                else
                {
                    Response.Redirect("UserPay.aspx",false);
                }

			}
		}

        protected void btnpay_Click(object sender, EventArgs e)
        {
            Server.Execute("Login_dn.aspx");
            // pay is re-read and re-checked from this request on submit, not carried over from the
            // first load.
            if (Request["pay"] != null)
            {
                try
                {
                    //从session里获取用户名
                    string _acc = _cache.GetSession("qchat2009userloginck");
                    string _pay = Request["pay"].Trim();
                    //检查选择的金额是否正确
                    double fee = dbclass.checkmoney(_pay);
                    // A checkmoney result of 0 or less marks the pay value as not a valid amount.
                    if (fee > 0)
                    {//代表有效金额
                        Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
                        string _ID = "";
                        string _KEY = "";
                        try
                        {
                            _ID = System.Configuration.ConfigurationManager.AppSettings["oneZfID"];
                            _KEY = System.Configuration.ConfigurationManager.AppSettings["oneZfKey"];
                        }
                        catch
                        {
                            _ID = "";
                            _KEY = "";
                        }
                        if (string.IsNullOrEmpty(_ID) || string.IsNullOrEmpty(_KEY))
                        {
                            GetServerSet serverset = new GetServerSet();
                            _ID = serverset.onezfID;
                            _KEY = serverset.onezfMD5;
                        }
                        // The charge type comes straight from the posted chargetype field and is
                        // signed along with the other fields.
                        string type = Request.Form["chargetype"];
                        string value = fee.ToString();
                        //参数设置
                        string _callback = my.weburl + "/pay/CallBack.aspx";
                        if (my.CallBackURL != "")
                        {
                            _callback = my.CallBackURL + "/pay/CallBack.aspx";
                        }
                        //设置VIP标识
                        string _vipgirl = "";
                        //查看是否存在VIP写真
                        if (_cache.GetSession("isvipgirl") != null)
                        {
                            _vipgirl = _cache.GetSession("isvipgirl");
                            _cache.DelSession("isvipgirl");
                        }
                        // Same 17-digit timestamp id as the card page, down to milliseconds.
                        string _orderid = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");//订单编号
                        //保存没有付款的信息记录到数据库
                        int code = Stored.QC_O1(_orderid, _acc, fee, _pay, 1, Request.UserHostAddress, _vipgirl);
                            //code > 0代表没有重复 方可跳转到支付
                            if (code > 0)
                            {
                                //MD5加密校验                     
                                String parm = "parter=" + _ID + "&type=" + type + "&value=" + value + "&orderid=" + _orderid + "&callbackurl=" + _callback;
                                // Lower-case MD5 hex of parm followed by the key. The field order
                                // here, with parter first, differs from the card page and is part
                                // of what gets signed.
                                String sign = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(parm + _KEY, "MD5").ToLower();
                                String baseurl = System.Configuration.ConfigurationManager.AppSettings["oneZfURL"];
                                String submitString = baseurl + "?" + parm + "&sign=" + sign;
                                // Unlike the card page, all parameters including the sign travel
                                // in the redirect URL's query string.
                                Response.Redirect(submitString, false);
                            }
                            else
                            {
                                Response.Redirect("UserPay.aspx", false);
                            }
                    }
                    else
                    {
                        Response.Redirect("UserPay.aspx",false);
                    }
                }
                catch (Exception ext)
                {
                    // Exceptions are logged under ekselect and the user goes back to UserPay.aspx,
                    // just as with an invalid amount.
                    Log.error("ekselect", ext.ToString());
                    Response.Redirect("UserPay.aspx", false);
                }
            }
            else
            {//说明非法访问
                Response.Redirect("UserPay.aspx",false);
            }
        }
    }
}
