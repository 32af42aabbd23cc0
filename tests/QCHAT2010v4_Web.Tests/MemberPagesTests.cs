/*
 * Exercises the member-facing site: home page and login, password change, recharge through the pay
 * pages, the VIP pages and the client XML from ggshow.aspx. Each test builds its own Browser,
 * often several, to keep sessions apart, and checks redirects, page text and rows in Q_member_info
 * and Q_Order. Two tests rename or rewrite a file under site.WebDir and put it back in a finally
 * block, so the shared site is restored even when an assertion fails.
 */
using System.Net;
using Xunit;

// 会员站：首页、登陆、改密、充值、网银、充值卡、VIP写真、VIP价格、客户端XML
[Collection("site")]
public class MemberPagesTests
{
    readonly Site site;
    public MemberPagesTests(Site site) { this.site = site; }

    [Fact]
    public void HomePageShowsLoginOrAccountAndGuardsInstallAndStoppedIp()
    {
        var b = new Browser(site);
        // An anonymous visitor sees the login form; after login the page shows the account
        // instead.
        Assert.Contains("name=\"UserName\"", b.Get("Default.aspx").Body);
        b.MemberLogin("tom", "pass123");
        Page home = b.Get("Default.aspx");
        Assert.Contains("<span id=\"lbacc\">tom</span>", home.Body);
        Assert.DoesNotContain("name=\"UserName\"", home.Body);

        // The client address given to Browser decides access: one address is sent to about:blank,
        // while a similar but different one is served with no redirect.
        Assert.Equal("about:blank", new Browser(site, "127.0.0.9").Get("Default.aspx").Location);
        Assert.Null(new Browser(site, "127.0.0.90").Get("Default.aspx").Location);

        // Without install.luck the home page redirects to the installer; the file is moved aside
        // and restored in finally so the other tests keep a working site.
        string luck = Path.Combine(site.WebDir, "install.luck");
        File.Move(luck, luck + ".off");
        try { Assert.Equal("/install/install.aspx", b.Get("Default.aspx").Location); }
        finally { File.Move(luck + ".off", luck); }
    }

    [Fact]
    public void MemberLoginChecksCaptchaPasswordAndEmptyFields()
    {
        Assert.Equal("/MemberCenter.aspx", new Browser(site).MemberLogin("tom", "pass123").Location);
        // A rurl query on the login page decides where a successful login goes.
        Assert.Equal("/Room/", new Browser(site).MemberLogin("tom", "pass123", "Default.aspx?rurl=%2fRoom%2f").Location);
        Assert.Contains("用户名密码错误", new Browser(site).MemberLogin("tom", "wrong").Body);

        var b = new Browser(site);
        Page home = b.Get("Default.aspx");
        // After a captcha is fetched, a guessed code is refused, and no session is made, so
        // ChangPwd.aspx still redirects home.
        b.Get("CheckCode.aspx");
        Assert.Null(b.Cookie("CheckCode"));
        Page bad = b.Post(home, ("UserName", "tom"), ("PassWord", "pass123"), ("thecode", "WRONG"), ("ibtnyes.x", "1"), ("ibtnyes.y", "1"));
        Assert.Contains("您输入的验证码不正确", bad.Body);
        Assert.Equal("/Default.aspx", b.Get("ChangPwd.aspx").Moved());

        // Empty fields give a combined message plus the text of each field's own check.
        Page empty = b.Post(home, ("UserName", ""), ("PassWord", ""), ("thecode", ""), ("ibtnyes.x", "1"), ("ibtnyes.y", "1"));
        Assert.Contains("用户帐号密码或验证码不能为空", empty.Body);
        Assert.Contains("请输入帐号", empty.Body);
        Assert.Contains("请输入密码", empty.Body);

        // A code spent on a failed try is refused on the next one, even with the right password.
        string code = b.CheckCode();
        Assert.Contains("用户名密码错误", b.MemberLogin("tom", "wrong", code: code).Body);
        Assert.Contains("您输入的验证码不正确", b.MemberLogin("tom", "pass123", code: code).Body);
    }

    [Fact]
    public void ExpiredVipIsSetBackAndTold()
    {
        Page p = new Browser(site).MemberLogin("oldvip", "pass123");
        // Login with an expired yearly VIP sets Qlevle back to 1 and tells the member.
        Assert.Contains("您的VIP包年时间已过期", p.Body);
        Assert.Equal(1L, site.Scalar("select Qlevle from Q_member_info where manid='oldvip'"));

        site.Scalar("update Q_member_info set Qlevle=3 where manid='oldvip'");
        p = new Browser(site).MemberLogin("oldvip", "pass123", "Default.aspx?rurl=%2fRoom%2f%3fname%3dO%27Brien");
        Assert.Contains("location.replace('/Room/?name=O\\u0027Brien')", p.Body);
    }

    [Fact]
    public void ChangePasswordRefusesWrongOldAndNewOneLogsIn()
    {
        var b = new Browser(site);
        b.MemberLogin("pwduser", "pass123");
        Page form = b.Get("ChangPwd.aspx");
        Assert.Contains("改密", form.Body);
        Page wrong = b.Post(form, ("txtoldpwd", "nope"), ("txtpwd", "newpass9"), ("txtrepwd", "newpass9"), ("btnsave", "修改密码"));
        Assert.Contains("你输入的原密码不正确", wrong.Body);
        Page ok = b.Post(form, ("txtoldpwd", "pass123"), ("txtpwd", "newpass9"), ("txtrepwd", "newpass9"), ("btnsave", "修改密码"));
        Assert.Contains("密码修改成功", ok.Body);
        Assert.Equal("/MemberCenter.aspx", new Browser(site).MemberLogin("pwduser", "newpass9").Location);
        Assert.Contains("用户名密码错误", new Browser(site).MemberLogin("pwduser", "pass123").Body);
    }

    [Fact]
    public void PagesBehindLoginSendVisitorsHome()
    {
        // UserPay.aspx needs a member session and sends visitors to the home page.
        Assert.Equal("/Default.aspx", new Browser(site).Get("UserPay.aspx").Moved());
    }

    [Fact]
    public void RechargeByAlipayRecordsUnpaidOrderAndRedirectsSigned()
    {
        var b = new Browser(site);
        b.MemberLogin("payer", "pass123");
        Page pay = b.Get("UserPay.aspx");
        Assert.Contains("[当前您的充值帐号为：payer]", pay.Body);
        Assert.Contains(">50元", pay.Body);
        Assert.Contains("VIP 100元", pay.Body);
        // pmoneys names a price option and payclass the channel; zfb sends the browser to the
        // external gateway with a new order id.
        Page go = b.Post(pay, ("pmoneys", "3002"), ("payclass", "zfb"), ("btnpay", "下一步"));
        Assert.StartsWith("https://www.alipay.com/cooperate/gateway.do?", go.Location);
        string orderid = System.Text.RegularExpressions.Regex.Match(go.Location, "out_trade_no=(\\d+)").Groups[1].Value;
        // Order ids begin with the current year.
        Assert.StartsWith(DateTime.Now.ToString("yyyy"), orderid);
        // No parameter in the redirect is left empty.
        Assert.DoesNotContain("=&", go.Location);
        var other = new Browser(site);
        other.MemberLogin("tom", "pass123");
        // A second member paying for the same option gets its own redirect; the query below still
        // finds payer's order by its own id.
        Assert.StartsWith("https://www.alipay.com/", other.Post(other.Get("UserPay.aspx"), ("pmoneys", "3002"), ("payclass", "zfb"), ("btnpay", "下一步")).Location);
        // Option 3002 is stored with amount 50 and payStatus 1 for payer.
        Assert.Equal(50.0, site.Scalar("select orderamount from Q_Order where payStatus=1 and cid='3002' and manid='payer' and orderid='" + orderid + "'"));
        string query = go.Location.Substring(go.Location.IndexOf('?') + 1);
        // The signed text is rebuilt from every parameter that doesn't start with sign, each
        // URL-decoded and joined with &, then hashed with Site.Md5 and compared with the sign in
        // the URL.
        string signed = string.Join("&", query.Split('&').Where(p => !p.StartsWith("sign")).Select(WebUtility.UrlDecode));
        Assert.Contains("sign=" + Site.Md5(signed + ""), go.Location);

        // payclass bank sends the member to ekselect.aspx with the option, and a post with no
        // payclass fails with an alert.
        Assert.Equal("/ekselect.aspx?pay=3001", b.Post(pay, ("pmoneys", "3001"), ("payclass", "bank"), ("btnpay", "下一步")).Location);
        Assert.Contains("alert('充值失败", b.Post(pay, ("pmoneys", "3001"), ("btnpay", "下一步")).Body);
    }

    [Fact]
    public void RechargeThroughPaymentChannelThreeSignsAccountAndMoney()
    {
        string config = Path.Combine(site.WebDir, "config.config");
        string original = File.ReadAllText(config);
        // The config is rewritten to select channel 3 and set a key, then restored in finally.
        File.WriteAllText(config, original.Replace("<PayChannel>1</PayChannel>", "<PayChannel>3</PayChannel>").Replace("<PaymentKey></PaymentKey>", "<PaymentKey>pk</PaymentKey>"));
        try
        {
            var b = new Browser(site);
            b.MemberLogin("payer", "pass123");
            Page go = b.Post(b.Get("UserPay.aspx"), ("pmoneys", "3003"), ("payclass", "bank"), ("btnpay", "下一步"));
            // Channel 3 signs account, amount and key joined together, for example payer + 100 +
            // pk.
            Assert.Equal("https://gateway.example/payment.aspx?account=payer&money=100&paytype=bank&sign=" + Site.Md5("payer100pk"), go.Location);
        }
        finally { File.WriteAllText(config, original); }
    }

    [Fact]
    public void BankPageRecordsOrderAndRedirectsWithMd5Sign()
    {
        var b = new Browser(site);
        b.MemberLogin("payer", "pass123");
        Page page = b.Get("ekselect.aspx?pay=3001");
        // Option 3001 is shown as 20 yuan.
        Assert.Contains("充值金额：20元", page.Body);
        Page go = b.Post(page, ("chargetype", "967"), ("btnpay", "确认充值"));
        string orderid = System.Text.RegularExpressions.Regex.Match(go.Location, "orderid=(\\w+)").Groups[1].Value;
        // The parameters in their exact order; the sign is the MD5 of this string followed by a
        // fixed key.
        string parm = "parter=10001&type=967&value=20&orderid=" + orderid + "&callbackurl=http://127.0.0.1:8080//pay/CallBack.aspx";
        Assert.Equal("https://gateway.example/bank/pay.aspx?" + parm + "&sign=" + Site.Md5(parm + "onezfkey"), go.Location);
        Assert.Equal(20.0, site.Scalar("select orderamount from Q_Order where payStatus=1 and manid='payer' and orderid='" + orderid + "'"));
        Assert.StartsWith(DateTime.Now.ToString("yyyy"), orderid);

        Page unknown = b.Get("ekselect.aspx?pay=999");
        // An unknown pay option sends the member back to UserPay.aspx.
        Assert.Equal("/UserPay.aspx", b.Post(unknown, ("chargetype", "967"), ("btnpay", "确认充值")).Location);
    }

    [Fact]
    public void CardPageChecksNumberAndPasswordThenRecordsOrder()
    {
        var b = new Browser(site);
        b.MemberLogin("payer", "pass123");
        Page page = b.Get("ekmsel.aspx");
        // A 3-digit card with a 7-digit password fails the check, while 10 digits for each passes.
        Assert.Contains("请检查输入的卡号密码是否正确", b.Post(page, ("dpmoney", "30"), ("txtcard", "123"), ("txtpwd", "1234567"), ("btnpay", "确认充值")).Body);
        Page go = b.Post(page, ("dpmoney", "30"), ("txtcard", "1234567890"), ("txtpwd", "9876543210"), ("btnpay", "确认充值"));
        // No redirect here: the page returns a form that posts to the card gateway with the card
        // data in hidden fields, and the order is stored with paytype 2.
        Assert.Null(go.Location);
        Assert.StartsWith("<form name=\"cardpay\" method=\"post\" action=\"https://gateway.example/card/pay.aspx\"><input type=\"hidden\" name=\"type\" value=\"13\" /><input type=\"hidden\" name=\"parter\" value=\"10001\" /><input type=\"hidden\" name=\"cardno\" value=\"1234567890\" /><input type=\"hidden\" name=\"cardpwd\" value=\"9876543210\" />", go.Body);
        string orderid = OrderId(go);
        Assert.Equal(2L, site.Scalar("select paytype from Q_Order where orderamount=30 and orderid='" + orderid + "'"));
    }

    /// <summary>
    /// Reads the hidden orderid field of that form, or an empty string when no match is found.
    /// </summary>
    static string OrderId(Page card) => System.Text.RegularExpressions.Regex.Match(card.Body, "name=\"orderid\" value=\"(\\w+)\"").Groups[1].Value;

    [Fact]
    public void VipGirlIsKeptForTheNextOrderOnlyWhenKnown()
    {
        var b = new Browser(site);
        b.MemberLogin("payer", "pass123");
        // An unknown gid redirects to UserPay.aspx and keeps nothing, so the next card order has
        // an empty vipgirl.
        Assert.Equal("/UserPay.aspx", b.Get("GetVIP.aspx?payid=1&gid=nobody&code=1").Location);
        Page go = b.Post(b.Get("ekmsel.aspx"), ("dpmoney", "10"), ("txtcard", "1111111111"), ("txtpwd", "2222222222"), ("btnpay", "确认充值"));
        string orderid = OrderId(go);
        Assert.Equal("", site.Scalar("select vipgirl from Q_Order where orderid='" + orderid + "'"));

        // A known gid is kept in the session and written into the vipgirl of the next order.
        b.Get("GetVIP.aspx?payid=1&gid=girl1&code=1");
        go = b.Post(b.Get("ekmsel.aspx"), ("dpmoney", "10"), ("txtcard", "1111111111"), ("txtpwd", "2222222222"), ("btnpay", "确认充值"));
        orderid = OrderId(go);
        Assert.Equal("girl1", site.Scalar("select vipgirl from Q_Order where orderid='" + orderid + "'"));
    }

    [Fact]
    public void VipPageShowsPricesAndDaysFromSettings()
    {
        Page vip = new Browser(site).Get("vip.aspx");
        // The VIP page takes its prices and day counts from settings.
        Assert.Contains("<td>VIP</td><td>100元</td><td>365天</td>", vip.Body);
        Assert.Contains("<td>超级富豪</td><td>500元</td><td>365天</td>", vip.Body);
    }

    [Fact]
    public void ClientXmlGivesAccountAndFreeCountsByLevel()
    {
        var b = new Browser(site);
        // type=3 returns the logged-in account and its password, and an empty Account when
        // anonymous.
        Assert.Contains("<Account></Account>", b.Get("ggshow.aspx?type=3").Body);
        b.MemberLogin("tom", "pass123");
        Assert.Contains("<Account>tom</Account><PassWord>pass123</PassWord>", b.Get("ggshow.aspx?type=3").Body);
        var zhang = new Browser(site);
        zhang.MemberLogin("张三", "pass123");
        // The XML is sent in GB2312, so the raw bytes are decoded with that code page before
        // looking for the Chinese account.
        Assert.Contains("<Account>张三</Account>", System.Text.Encoding.GetEncoding("gb2312").GetString(zhang.Get("ggshow.aspx?type=3").Raw));

        // Each type=7 call for rich changes the count: successive calls return 1, 0 and then -2.
        Assert.Contains("<gg freelove=\"1\" />", b.Get("ggshow.aspx?type=7&manid=rich").Body);
        Assert.Contains("<gg freelove=\"0\" />", b.Get("ggshow.aspx?type=7&manid=rich").Body);
        Assert.Contains("<gg freelove=\"-2\" />", b.Get("ggshow.aspx?type=7&manid=rich").Body);
        // type=8 reports freekui, which matches the value stored in Q_member_info; for an unknown
        // manid no freekui element is returned.
        Assert.Contains("<gg freekui=\"2\" />", b.Get("ggshow.aspx?type=8&manid=superrich").Body);
        Assert.Equal(2L, site.Scalar("select freekui from Q_member_info where manid='superrich'"));
        Assert.Contains("<gg freekui=\"0\" />", b.Get("ggshow.aspx?type=8&manid=tom").Body);
        Assert.DoesNotContain("freekui", b.Get("ggshow.aspx?type=8&manid=nobody").Body);
    }
}
