/*
 * Covers the manager back office in the same way: a Browser logs in with BackLogin in the
 * GirlManager area, pages are fetched or posted, and outcomes are checked in the HTML, in
 * reurl.aspx messages and in database rows. The Manager helper gives a session for gm1. The
 * password test logs in as gm2, which leaves gm1's password unchanged for the other tests. The
 * queries are expected to show only the girls tied to the logged-in manager.
 */
using Xunit;

// 主播经理人后台：登陆、改密、联系方式、兑点与礼物记录、主播资料、兑点申请
[Collection("site")]
public class GirlManagerTests
{
    readonly Site site;
    public GirlManagerTests(Site site) { this.site = site; }

    /// <summary>
    /// Each call builds a new Browser logged in as gm1, so the session belongs to that Browser
    /// alone.
    /// </summary>
    Browser Manager()
    {
        var b = new Browser(site);
        b.BackLogin("GirlManager", "gm1", "pass123");
        return b;
    }

    [Fact]
    public void LoginShowsFramesetAndCountsOrRefuses()
    {
        // The counter is read first so the test can check that one login raises it by exactly one.
        long before = (long)site.Scalar("select logsum from Q_GirlManager where account='gm1'");
        var b = new Browser(site);
        Page frames = b.BackLogin("GirlManager", "gm1", "pass123");
        Assert.Contains("<frame name=\"main\" src=\"GirlList.aspx\"", frames.Body);
        Assert.Equal(before + 1, site.Scalar("select logsum from Q_GirlManager where account='gm1'"));
        // Login also records the client address in lastip.
        Assert.Equal("127.0.0.1", site.Scalar("select lastip from Q_GirlManager where account='gm1'"));
        // This area uses its own cookie names. The return URL sits inside an outer quoted string,
        // so the expected text has escaped quotes and a doubled backslash before u0027.
        b.SetCookie("GMMessage", "1 < 2");
        b.SetCookie("GMreurl", "Girl_Edit.aspx?Acc=O'Brien");
        Page back = b.Get("GirlManager/reurl.aspx");
        Assert.Contains("<span id=\"lbmessage\">1 &lt; 2</span>", back.Body);
        Assert.Contains("location = \\'Girl_Edit.aspx?Acc=O\\\\u0027Brien\\'", back.Body);

        var other = new Browser(site);
        other.Get("CheckCode.aspx");
        Assert.Null(other.Cookie("CheckCode"));
        Assert.Equal("/GirlManager/reurl.aspx", other.PostForm("GirlManager/Default.aspx", ("LoginID", "gm1"), ("LoginPWD", "pass123"), ("LogCode", "XXXX")).Location);
        Assert.Contains("您输入的验证码不正确", other.Get("GirlManager/reurl.aspx").Body);
        other.BackLogin("GirlManager", "gm1", "wrong");
        Page refused = other.Get("GirlManager/reurl.aspx");
        // A wrong password gets a message that also covers restricted accounts, then the top frame
        // is sent to login.html.
        Assert.Contains("您输入的帐密不正确或帐号被限制", refused.Body);
        Assert.Contains("top.location = \\'login.html\\'", refused.Body);
        // As in the admin area, a code spent on a failed attempt is refused on the next one, even
        // with the right password.
        string code = other.CheckCode();
        other.BackLogin("GirlManager", "gm1", "wrong", code);
        other.BackLogin("GirlManager", "gm1", "pass123", code);
        Assert.Contains("您输入的验证码不正确", other.Get("GirlManager/reurl.aspx").Body);
        Assert.Equal("/GirlManager/login.html", other.Get("GirlManager/Default.aspx").Location);
        // An anonymous request for a query page is bounced to reurl.aspx.
        Assert.Equal("/GirlManager/reurl.aspx", other.Get("GirlManager/Exchange_Query.aspx").Moved());
    }

    [Fact]
    public void ChangeOwnPasswordRefusesShortOne()
    {
        var b = new Browser(site);
        b.BackLogin("GirlManager", "gm2", "pass123");
        Page form = b.Get("GirlManager/Admin_Edit.aspx");
        Assert.Contains("<span id=\"lbAccount\">gm2</span>", form.Body);
        // abc is shorter than the 4 to 16 range, so the form shows the error in place; gmpass9,
        // with 7 characters, is accepted.
        Assert.Contains("密码为4-16位", b.Post(form, ("txtpwd", "abc"), ("txtrepwd", "abc"), ("btnEdit", "修改")).Body);
        Assert.Equal("/GirlManager/reurl.aspx", b.Post(form, ("txtpwd", "gmpass9"), ("txtrepwd", "gmpass9"), ("btnEdit", "修改")).Location);
        Assert.Contains("密码修改成功", b.Get("GirlManager/reurl.aspx").Body);
        // A new login with the new password gets the frameset that names GirlList.aspx.
        Assert.Contains("GirlList.aspx", new Browser(site).BackLogin("GirlManager", "gm2", "gmpass9").Body);
    }

    [Fact]
    public void ContactPageShowsSiteSettings()
    {
        Page contact = Manager().Get("GirlManager/Contact.aspx");
        // The phone number and QQ come from site settings in the seed.
        Assert.Contains("客服电话：010-12345678", contact.Body);
        Assert.Contains("客服QQ：10000", contact.Body);
    }

    [Fact]
    public void ExchangeAndGiftRecordsOfOwnGirlsOnly()
    {
        var b = Manager();
        Page exchange = b.Get("GirlManager/Exchange_Query.aspx?Acc=&begin=2011-07-01&end=2011-07-31&PageNo=1");
        Assert.Contains("<td>girl1</td>", exchange.Body);
        // girl2 is not one of this manager's girls, so her name must appear nowhere on the page.
        Assert.DoesNotContain("girl2", exchange.Body);
        // The manager pages label the unit V币, where the admin pages use K币.
        Assert.Contains("已兑换点数:10000V币，已兑换金额:5元", exchange.Body);
        Assert.Equal("/GirlManager/Exchange_Query.aspx?Acc=girl1&begin=&end=&PageNo=1",
            b.Post(exchange, ("txtAcc", "girl1"), ("txtBeginDate", ""), ("txtEndDate", ""), ("btnso", "查询")).Location);

        Page gifts = b.Get("GirlManager/Gift_Query.aspx?group=0&Acc=girl1&begin=2011-07-21&end=2011-07-22&PageNo=1");
        Assert.Contains("礼物点数统计:80V币", gifts.Body);
        // Even the default gift query with no parameters leaves girl2 out.
        Assert.DoesNotContain("girl2", b.Get("GirlManager/Gift_Query.aspx").Body);
        Assert.Contains("礼物点数统计:30V币", b.Get("GirlManager/Gift_Query.aspx?group=4&Acc=&begin=&end=&PageNo=1").Body);
    }

    [Fact]
    public void EditGirlNicknameWelcomeAndPassword()
    {
        var b = Manager();
        Page form = b.Get("GirlManager/Girl_Edit.aspx?Acc=girl1");
        // The form shows the current welcome text, the bank name and three figures.
        Assert.Contains("value=\"欢迎光临\"", form.Body);
        Assert.Contains("<span id=\"lbbank\">工商银行</span>", form.Body);
        Assert.Contains("<span id=\"lbco1\">10</span>/<span id=\"lbco2\">20</span>/<span id=\"lbco3\">30</span>", form.Body);

        // A nickname already used by another member is refused, and nothing is saved, not even the
        // new welcome text.
        Page taken = b.Post(form, ("txtName", "汤姆"), ("txtpwd", ""), ("txtnotic", "x"), ("btnEdit", "保存"));
        Assert.Contains("此昵称已被使用", taken.Body);
        Assert.Equal("欢迎光临", site.Scalar("select welcome from Q_girl_info where girlid='girl1'"));

        // Leaving txtpwd empty keeps passwd at its seeded value while the nickname and the welcome
        // text change.
        Assert.Equal("/GirlManager/reurl.aspx", b.Post(form, ("txtName", "新主播"), ("txtpwd", ""), ("txtnotic", "你好"), ("btnEdit", "保存")).Location);
        Assert.Equal("新主播", site.Scalar("select nickname from Q_member_info where manid='girl1'"));
        Assert.Equal("你好", site.Scalar("select welcome from Q_girl_info where girlid='girl1'"));
        Assert.Equal("46315b6ca0bd3c5bcf7ab55d65cec241", site.Scalar("select passwd from Q_member_info where manid='girl1'"));
        // A non-empty txtpwd replaces the password; a member login with it reaches
        // MemberCenter.aspx.
        b.Post(form, ("txtName", "新主播"), ("txtpwd", "girlpw1"), ("txtnotic", "你好"), ("btnEdit", "保存"));
        Assert.Equal("/MemberCenter.aspx", new Browser(site).MemberLogin("girl1", "girlpw1").Location);
    }

    [Fact]
    public void GirlsOverTenThousandPointsAndExchangeRequest()
    {
        var b = Manager();
        Page list = b.Get("GirlManager/System_girlKB.aspx");
        // girl1 is listed with 20000 points and two more figures; girl2 is not listed.
        Assert.Contains("<td>girl1</td><td>20000</td><td>5000</td><td>10000</td>", list.Body);
        Assert.DoesNotContain("girl2", list.Body);
        // 兑点 files a request: a Q_girl_AtoRMB row with point 20000, RMB 10000 and ezt 0, after
        // which girl1 drops off the list.
        Assert.Equal("/GirlManager/reurl.aspx", b.ClickRow(list, "<td>girl1</td>", "兑点").Location);
        Assert.Contains("提交主播兑点申请成功", b.Get("GirlManager/reurl.aspx").Body);
        Assert.Equal(10000.0, site.Scalar("select RMB from Q_girl_AtoRMB where manid='girl1' and point=20000 and ezt=0"));
        Assert.DoesNotContain("girl1", b.Get("GirlManager/System_girlKB.aspx").Body);
    }
}
