/*
 * This is the recharge page for a logged-in user. On first load it runs Login_dn.aspx, reads the
 * account from the session cache and shows it. It then copies amounts from Myconfig.pay and
 * GetServerSet into public fields that the markup reads. On postback, btnpay_Click reads the
 * chosen amount code (pmoneys) and payment method (payclass). When PayChannel is 3, every method
 * goes to the configured payment URL with a signed query string. Otherwise "zfb" goes through
 * toZFBpay, which records an order and sends the user to the Alipay gateway, and "bank" goes to
 * ekselect.aspx with the amount code.
 */
using System;
using System.Web;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;

namespace QCHAT2010v4_Web
{
    public class UserPay : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected AscxTop AscxTop1;
        protected AscxMeun AscxMeun1;
        protected Label lbacc;
        protected Button btnpay;

        public Myconfig my = new Myconfig();
        private MyCache _cache = new MyCache();


        public int kb = 100;
        public string account = "";
        public string sTime;

        public string vip0;
        public string vip1;
        public string vip2;
        public string vip3;
        public double m3000;
        public double m3001;
        public double m3002;
        public double m3003;
        public double m3004;
        public double m3005;
        public double m3006;



        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The login page runs first within the same request. The account is read only
                // after it has executed.
                Server.Execute("Login_dn.aspx");

                account = _cache.GetSession("qchat2009userloginck");
                this.lbacc.Text = "[当前您的充值帐号为：" + account + "]";

                QCHAT_Code.payMode pay = my.pay;
                // The seven pay amounts are copied into public fields only on first load. On
                // postback they keep their default value of 0.
                this.m3000 = pay.M3000;
                this.m3001 = pay.M3001;
                this.m3002 = pay.M3002;
                this.m3003 = pay.M3003;
                this.m3004 = pay.M3004;
                this.m3005 = pay.M3005;
                this.m3006 = pay.M3006;
                GetServerSet serverset = new GetServerSet();
                // These values are converted to strings here, so the markup prints them as given.
                this.sTime = serverset.sktime.ToString();
                this.vip0 = serverset.money_vip0.ToString();
                this.vip1 = serverset.money_vip1.ToString();
                this.vip2 = serverset.money_vip2.ToString();
                this.vip3 = serverset.money_vip3.ToString();
            }

        }
        protected void btnpay_Click(object sender, EventArgs e)
        {
            // Page_Load skips its body on postback, so the login page is executed again here
            // before any payment work starts.
            Server.Execute("Login_dn.aspx");
            // A missing pmoneys converts to 0, while a missing payclass makes Trim throw. Both
            // failures end in the catch, which shows an alert.
            try
            {
                //转账金额
                int moneytype = Convert.ToInt32(Request["pmoneys"]);
                //付款方式
                string payclass = Request["payclass"].Trim();
                // Channel 3 bypasses the zfb and bank branches entirely. The return stops
                // execution after the non-aborting redirect.
                if (my.PayChannel == 3)
                {
                    account = _cache.GetSession("qchat2009userloginck");
                    // The amount sent comes from dbclass.checkmoney, not directly from the posted
                    // code.
                    double m = dbclass.checkmoney(moneytype.ToString());
                    string money = Convert.ToString(m);
                    // The signature is built from account, then money, then PaymentKey
                    // concatenated in that order. Whatever verifies it must rebuild the same
                    // string.
                    string sign = Myfuncation.Encrypt(account + money + my.PaymentKey, 1);
                    string payurl = my.PaymentURL + "?account=" + account + "&money=" + money + "&paytype=" + payclass + "&sign=" + sign;
                    Response.Redirect(payurl,false);
                    return;
                }

                // Any payclass other than "zfb" or "bank" falls through without a redirect or a
                // message.
                if(payclass == "zfb")
                {
                    toZFBpay(moneytype);
                }
                else if (payclass == "bank")
                {
                    Response.Redirect("ekselect.aspx?pay=" + moneytype.ToString(), false);
                }
            }
            catch (Exception ex)
            {
                Log.error("UserPay", ex.ToString());
                Response.Write("<script>alert('充值失败，请选择充值金额与付款方式!')</script>");
            }
        }



        ///支付宝支付程序
        private void toZFBpay(int moneytype)
        {
            try
            {
                // This local account shadows the field and is read fresh from the session cache.
                string account = _cache.GetSession("qchat2009userloginck");
                double money = dbclass.checkmoney(moneytype.ToString());
                string _url = "https://www.alipay.com/cooperate/gateway.do?";
                string service = "create_direct_pay_by_user";
                string partner = System.Configuration.ConfigurationManager.AppSettings["ZfbMail"];
                string sign_type = "MD5";
                string key = System.Configuration.ConfigurationManager.AppSettings["ZfbKey"];
                string seller_id = System.Configuration.ConfigurationManager.AppSettings["ZfbId"];
                string _input_charset = "UTF-8";//编码
                string _exter_invoke_ip = "www.alipay.com";//支付宝返回ip
                // The trade number is the local time down to milliseconds, for example
                // 20100503142530123. It also forms the subject "No.20100503142530123".
                string out_trade_no = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");//订单号
                string subject = "No." + out_trade_no;//商品名字
                string paymethod = "alipay";
                string total_fee = money.ToString();//金额
                //增加2个参数
                string defaultbank = "bankPay";
                string bank_code = "ICBCB2C";//银行简码

                // Both callback addresses are built from my.weburl, so that value must end with a
                // slash.
                string notify_url = my.weburl + "pay/Alipay_Notify.aspx";
                string return_url = my.weburl + "pay/Alipay_Return.aspx";

                // The gateway URL is assembled from these parameters together with the configured
                // key.
                string url = QCHAT_Code.AliPay.CreatUrl(_url,service, seller_id, sign_type, out_trade_no, subject, paymethod, total_fee, _exter_invoke_ip,
                partner, key, return_url, _input_charset,defaultbank,bank_code,notify_url);

                // The isvipgirl marker is read once and then removed from the session, so it
                // attaches only to this order.
                String isvipgirl = "";
                if (_cache.GetSession("isvipgirl") != null)
                {
                    isvipgirl = _cache.GetSession("isvipgirl");
                    _cache.DelSession("isvipgirl");
                }
                // The order is stored before leaving the site. A positive result sends the user to
                // Alipay; otherwise the user returns to this page without any message.
                int code = QCHAT_Code.Stored.QC_O1(out_trade_no, account, money, moneytype.ToString(), 1, Request.UserHostAddress, isvipgirl);
                if (code > 0)
                {
                    Response.Redirect(url, false);
                }
                else
                {
                    Response.Redirect("UserPay.aspx", false);
                }
            }
            catch (Exception ex)
            {
                Log.error("UserPay-toZFB", ex.ToString());
                // Errors while building or recording the order are logged and send the user back
                // to this page.
                Response.Redirect("UserPay.aspx", false);
            }
        }
    }
}
