/*
 * Takes a prepaid card number and password for the logged-in account and hands them to the card
 * payment gateway. Both handlers run Login_dn.aspx first. The button handler cleans the inputs and
 * picks the merchant id and key from appSettings, or failing that from GetServerSet. It then
 * records an unpaid order with Stored.QC_O1, signs the parameter string with MD5, and writes an
 * auto-submitting form that posts the fields to the cardURL address. Any exception is logged and
 * turned into a message on lbmsg.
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
    public partial class ekmsel : System.Web.UI.Page
    {
        public Myconfig my = new Myconfig();
        MyCache _cache = new MyCache();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // These headers stop browsers and proxies from caching the page, so the account
                // label and form are fetched fresh each time.
                Response.AddHeader("Pragma", "No-Cache");
                Response.Buffer = true;
                Response.ExpiresAbsolute = System.DateTime.Now.AddSeconds(-1);
                Response.Expires = 0;
                Response.CacheControl = "no-cache";
                Server.Execute("Login_dn.aspx");
                string _acc = _cache.GetSession("qchat2009userloginck");
                lbacc.Text = "[当前充值帐号：" + _acc + "]";
            }
        }
        protected void btnpay_Click(object sender, EventArgs e)
        {//提交支付
            Server.Execute("Login_dn.aspx");
            try
            {
                // Removing & keeps the card number and password from splitting apart when parm is
                // broken up on & below.
                string cardno = txtcard.Text.Trim().Replace(",", "").Replace(" ", "").Replace("<", "").Replace("&", "").Replace("?", "").Replace(">", "");
                string cardpwd = txtpwd.Text.Trim().Replace(",", "").Replace(" ", "").Replace("<", "").Replace("&", "").Replace("?", "").Replace(">", "");
                // Both values must be longer than 6 characters after cleaning; otherwise the
                // message is shown and no order is created.
                if (cardno.Length > 6 && cardpwd.Length>6)
                {
                    string _acc = _cache.GetSession("qchat2009userloginck");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
                    string _ID = "";
                    string _KEY = "";
                    try
                    {
                        // A missing appSettings key yields null rather than an exception, and the
                        // emptiness test below then switches to the server settings.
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
                    string type = "13";
                    string amount = dpmoney.SelectedValue;
                    string _callback = my.weburl + "/pay/CallBack.aspx";
                    // A non-empty CallBackURL replaces weburl as the base of the callback, while
                    // the /pay/CallBack.aspx path stays the same.
                    if (my.CallBackURL != "")
                    {
                        _callback = my.CallBackURL + "/pay/CallBack.aspx";
                    }
                    string _vipgirl = "";
                    //查看是否存在VIP写真
                    if (_cache.GetSession("isvipgirl") != null)
                    {
                        _vipgirl = _cache.GetSession("isvipgirl");
                        // Deleted once read, so the VIP id is attached to this one order only.
                        _cache.DelSession("isvipgirl");
                    }
                    // 17 digits, from year down to milliseconds, so two orders placed in the same
                    // millisecond share an id.
                    string _orderid = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");//订单编号
                    //保存没有付款的信息记录到数据库
                    int code = Stored.QC_O1(_orderid, _acc, Convert.ToInt16(amount), "", 2, Request.UserHostAddress, _vipgirl);
                    // Only a positive QC_O1 result goes on to the gateway; otherwise the user
                    // returns to UserPay.aspx. The amount passed to QC_O1 is the dropdown value
                    // converted to Int16.
                    if (code > 0)
                    {
                        string parm = "type=" + type + "&parter=" + _ID + "&cardno=" + cardno + "&cardpwd=" + cardpwd + "&value=" + amount + "&restrict=0&orderid=" + _orderid + "&callbackurl=" + _callback;
                        // The signature is the lower-case MD5 hex of parm with the key appended,
                        // so any change to the field order or values in parm changes it.
                        string sign = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(parm + _KEY, "MD5").ToLower();
                        string baseurl = System.Configuration.ConfigurationManager.AppSettings["cardURL"];
                        //卡号密码以表单 POST 提交，不写进转向地址
                        string submitString = "<form name=\"cardpay\" method=\"post\" action=\"" + HttpUtility.HtmlAttributeEncode(baseurl) + "\">";
                        foreach (string p in (parm + "&sign=" + sign).Split('&'))
                        {
                            // Each pair is split at its first =, so a value may contain = but not
                            // &. Names are written as they are, and values are attribute-encoded.
                            submitString += "<input type=\"hidden\" name=\"" + p.Substring(0, p.IndexOf('=')) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(p.Substring(p.IndexOf('=') + 1)) + "\" />";
                        }
                        // The script submits the form as soon as the browser parses it, which
                        // sends the user on to the gateway.
                        Response.Write(submitString + "</form><script type=\"text/javascript\">document.forms['cardpay'].submit();</script>");
                    }
                    else
                    {
                        Response.Redirect("UserPay.aspx", false);
                    }
                }
                else
                {
                    lbmsg.Text = "请检查输入的卡号密码是否正确！";
                }
            }
            catch (Exception ext)
            {
                Log.error("神州行支付", ext.ToString());
                lbmsg.Text = "充值失败，请稍后再试！";
            }
        }
    }
}
