/*
 * Tests the affiliate (union) pages against the shared site and its seeded data: login, daily
 * payment and hourly registration details, sub-affiliates with commissions, and the promotion
 * page. Each test opens its own Browser, so sessions do not mix, and most log in through the Login
 * helper first.
 */
using Xunit;

// 联盟站长：登陆、充值与注册明细、下线佣金、推广方式
[Collection("site")]
public class UnionTests
{
    readonly Site site;
    /// <summary>
    /// xUnit injects the one Site shared by the "site" collection, whose classes run one after
    /// another.
    /// </summary>
    public UnionTests(Site site) { this.site = site; }

    Page Login(Browser b, string account, string password)
    {
        Page form = b.Get("Union/Default.aspx");
        // Posts the login form as if btnLogin were pressed, so the page's click handler runs.
        return b.Post(form, ("txtAccount", account), ("txtPassword", password), ("btnLogin", "登陆"));
    }

    [Fact]
    public void LoginAcceptsApprovedAccountOnly()
    {
        var b = new Browser(site);
        // Without a session, an inner page redirects to the login page.
        Assert.Equal("/Union/Default.aspx", b.Get("Union/XiaXian.aspx").Moved());
        Assert.Contains("帐号或密码不正确", Login(b, "union1", "wrong").Body);
        // A stopped account gets the same message as a wrong password.
        Assert.Contains("帐号或密码不正确", Login(b, "stopped", "pass123").Body);
        // A successful login redirects to the sub-affiliate page, which then returns 200 for the
        // same session.
        Assert.Equal("/Union/XiaXian.aspx", Login(b, "union1", "pass123").Location);
        Assert.Equal(System.Net.HttpStatusCode.OK, b.Get("Union/XiaXian.aspx").Status);
    }

    [Fact]
    public void PaymentsOfADayAndRegistrationsByHour()
    {
        var b = new Browser(site);
        Login(b, "union1", "pass123");
        Page pay = b.Get("Union/Union_pay.aspx?did=2011-07-21");
        Assert.Contains("<span id=\"lbdate\">07月21日</span>", pay.Body);
        Assert.Contains("<td>unionmem1</td><td>30</td>", pay.Body);
        Assert.Contains("当前页总计充值金额:30元", pay.Body);
        Page reg = b.Get("Union/Union_reg.aspx?did=2011-07-21");
        // The bar width for hour 10 is 1px and for hour 11 is 0px.
        Assert.Contains(">10</td><td valign=middle align=left><div style=\"width: 1px;", reg.Body);
        Assert.Contains(">11</td><td valign=middle align=left><div style=\"width: 0px;", reg.Body);
        // A did value that is not a date sends both pages back to the statistics page.
        Assert.Equal("/Union/Statistics.aspx", b.Get("Union/Union_pay.aspx?did=notaday").Location);
        Assert.Equal("/Union/Statistics.aspx", b.Get("Union/Union_reg.aspx?did=notaday").Location);
    }

    [Fact]
    public void SubAffiliatesWithCommissionsOrEmptyRow()
    {
        var b = new Browser(site);
        Login(b, "union1", "pass123");
        Assert.Contains("<td>1</td><td>sub1</td><td>100<font color=red>×10%</font></td><td>50<font color=red>×10%</font></td>", b.Get("Union/XiaXian.aspx").Body);
        var lonely = new Browser(site);
        Login(lonely, "lonely", "pass123");
        // An affiliate without sub-affiliates gets a single grey × cell.
        Assert.Contains("<td><font color=#cccccc>×</font></td>", lonely.Get("Union/XiaXian.aspx").Body);
    }

    [Fact]
    public void WayPageShowsTopCopyrightAndSettings()
    {
        // Needs no login.
        Page way = new Browser(site).Get("Union/Way.aspx");
        Assert.Contains("联盟QQ：10001", way.Body);
        Assert.Contains("客服电话：010-12345678", way.Body);
        Assert.Contains("http://127.0.0.1:8080/", way.Body);
    }
}
