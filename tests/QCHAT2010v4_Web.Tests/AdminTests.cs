/*
 * Drives the admin back office end to end through the shared Site fixture. Most tests take a
 * logged-in Browser from site.Admin(), request or post pages, and check both the returned HTML and
 * database values read back with site.Scalar. Many actions answer with a redirect to
 * admin/reurl.aspx, so a second Get of that page is needed to read the message it shows. All tests
 * in the "site" collection share one Site and its seeded data, and several of them change that
 * data, so each test works on rows the others leave alone.
 */
using Xunit;

// 后台（一）：登陆、会员、留言、公告、订单、兑点、礼物、主播、反馈
[Collection("site")]
public class AdminTests
{
    /// <summary>
    /// xUnit injects the one fixture instance for the "site" collection, so its database and web
    /// directory are the same in every test here.
    /// </summary>
    readonly Site site;
    public AdminTests(Site site) { this.site = site; }

    [Fact]
    public void LoginShowsFramesetNameLastLoginAndMenu()
    {
        // Gets after BackLogin reuse the same Browser session, which is why indexTop can show the
        // account name and the login IP.
        var b = site.Admin();
        Page frames = b.BackLogin("admin", "admin", "admin888");
        Assert.Contains("src=\"indexTop.aspx\"", frames.Body);
        Assert.Contains("src=\"indexLeft.aspx\"", frames.Body);
        Assert.Contains("<frame name=\"main\" src=\"Member.aspx\"", frames.Body);
        Page top = b.Get("admin/indexTop.aspx");
        Assert.Contains("<span id=\"lb1\">admin</span>", top.Body);
        Assert.Contains("，登陆IP：127.0.0.1，共", top.Body);
        Assert.Contains("href=\"Logout.aspx\"", top.Body);
        Assert.Contains("会员查询", b.Get("admin/indexLeft.aspx").Body);
    }

    [Fact]
    public void LoginRefusesWrongCaptchaOrPasswordAndPagesNeedLogin()
    {
        // A fresh Browser with no session, so every refused step below starts from an anonymous
        // state.
        var b = new Browser(site);
        b.Get("CheckCode.aspx");
        // Fetching the captcha image must not expose its value in a cookie named CheckCode.
        Assert.Null(b.Cookie("CheckCode"));
        // The password is correct here, yet the made-up LogCode alone causes the refusal, which
        // comes as a redirect to reurl.aspx carrying the message.
        Assert.Equal("/admin/reurl.aspx", b.PostForm("admin/Default.aspx", ("LoginID", "admin"), ("LoginPWD", "admin888"), ("LogCode", "XXXX")).Location);
        Page message = b.Get("admin/reurl.aspx");
        Assert.Contains("您输入的验证码不正确", message.Body);
        Assert.Contains("top.location = \\'login.html\\'", message.Body);
        b.BackLogin("admin", "admin", "wrong");
        Assert.Contains("帐号或密码不正确", b.Get("admin/reurl.aspx").Body);
        // Code is used twice: once for a wrong password, which spends it, then with the right
        // password, which is refused as a captcha error, so a code is good for one try only.
        string code = b.CheckCode();
        b.BackLogin("admin", "admin", "wrong", code);
        b.BackLogin("admin", "admin", "admin888", code);
        Assert.Contains("您输入的验证码不正确", b.Get("admin/reurl.aspx").Body);
        // Still not logged in, so a plain Get of the login handler is sent back to login.html.
        Assert.Equal("/admin/login.html", b.Get("admin/Default.aspx").Location);

        // A protected page bounces an anonymous session to reurl.aspx with a timeout message.
        Assert.Equal("/admin/reurl.aspx", b.Get("admin/Member.aspx").Moved());
        Assert.Contains("登陆失败或登陆超时", b.Get("admin/reurl.aspx").Body);

        var admin = site.Admin();
        Assert.Contains("Repeater1", admin.Get("admin/Member.aspx").Body);
        // After Logout, Member.aspx treats the same session as anonymous again.
        Assert.Equal("/admin/reurl.aspx", admin.Get("admin/Logout.aspx").Location);
        Assert.Contains("您已成功退出", admin.Get("admin/reurl.aspx").Body);
        Assert.Equal("/admin/reurl.aspx", admin.Get("admin/Member.aspx").Moved());
    }

    [Fact]
    public void ReturnPageShowsMessageAsTextAndGoesBackOnlyWithinSite()
    {
        var b = site.Admin();
        b.SetCookie("Message", "1 < 2");
        b.SetCookie("reurl", "Member.aspx?acc=O'Brien");
        Page back = b.Get("admin/reurl.aspx");
        Assert.Contains("<span id=\"lbmessage\">1 &lt; 2</span>", back.Body);
        Assert.Contains("location = 'Member.aspx?acc=O\\u0027Brien';", back.Body);
        b.SetCookie("Message", "ok");
        // An absolute URL to another host is not followed; the page falls back to sending the top
        // frame to login.html.
        b.SetCookie("reurl", "http://other.example/");
        Assert.Contains("top.location = \\'login.html\\'", b.Get("admin/reurl.aspx").Body);
    }

    [Fact]
    public void MembersByGroupSearchAndPaging()
    {
        var b = site.Admin();
        // group=6 filters the list, so girl1 is shown and tom is not.
        Page girls = b.Get("admin/Member.aspx?group=6");
        Assert.Contains("<td>girl1</td>", girls.Body);
        Assert.DoesNotContain("<td>tom</td>", girls.Body);

        Page list = b.Get("admin/Member.aspx");
        // The search posts back and is answered with a redirect whose query string carries the
        // criteria: dpfl=1 searches by account, dp1 ">" becomes tj=1, and the empty coin field
        // becomes kb=0.
        string byAccount = b.Post(list, ("dpfl", "1"), ("txtname", "tom"), ("dp1", ">"), ("txtkb", ""), ("btnso", "查询")).Location;
        Assert.Equal("/admin/Member.aspx?so=1&acc=tom&tj=1&kb=0&PageNo=1", byAccount);
        Page found = b.Get(byAccount);
        Assert.Contains("<td>tom</td>", found.Body);
        Assert.DoesNotContain("<td>payer</td>", found.Body);
        string byName = b.Post(list, ("dpfl", "1"), ("txtname", "张三"), ("dp1", ">"), ("txtkb", ""), ("btnso", "查询")).Location;
        // A Chinese account is UTF-8 percent-encoded with lowercase hex in the redirect.
        Assert.Equal("/admin/Member.aspx?so=1&acc=%e5%bc%a0%e4%b8%89&tj=1&kb=0&PageNo=1", byName);
        Assert.Contains("<td>张三</td>", b.Get(byName).Body);

        // dpfl=2 switches to a coin search: the account slot holds q and kb holds 400, so richman
        // is listed and tom is not.
        string byCoins = b.Post(list, ("dpfl", "2"), ("txtname", ""), ("dp1", ">"), ("txtkb", "400"), ("btnso", "查询")).Location;
        Assert.Equal("/admin/Member.aspx?so=2&acc=q&tj=1&kb=400&PageNo=1", byCoins);
        Page rich = b.Get(byCoins);
        Assert.Contains("<td>richman</td>", rich.Body);
        Assert.DoesNotContain("<td>tom</td>", rich.Body);
        // Other tj values compare against kb in other ways: with tj=2 and kb=0 payer is listed,
        // while with tj=3 and kb=100 richman is left out.
        Assert.Contains("<td>payer</td>", b.Get("admin/Member.aspx?so=2&acc=q&tj=2&kb=0&PageNo=1").Body);
        Assert.DoesNotContain("<td>richman</td>", b.Get("admin/Member.aspx?so=2&acc=q&tj=3&kb=100&PageNo=1").Body);

        // The unfiltered list spans two pages, and bulk21 appears only on page 2.
        Assert.Contains("第1/2页", list.Body);
        Assert.DoesNotContain("<td>bulk21</td>", list.Body);
        Assert.Contains("<td>bulk21</td>", b.Get("admin/Member.aspx?group=0&PageNo=2").Body);
    }

    [Fact]
    public void MemberBanUnbanDeleteAndEdit()
    {
        var b = site.Admin();
        Page list = b.Get("admin/Member.aspx?so=1&acc=banme&tj=1&kb=0&PageNo=1");
        // ClickRow on the banme row from a Browser without login is bounced, and the member row
        // stays.
        Assert.Equal("/admin/reurl.aspx", new Browser(site).ClickRow(list, "<td>banme</td>", "删除").Moved());
        Assert.Equal(1L, site.Scalar("select count(*) from Q_member_info where manid='banme'"));
        // 封号 sets isstop to 1 and reports success through reurl.aspx.
        Assert.Equal("/admin/reurl.aspx", b.ClickRow(list, "<td>banme</td>", "封号").Location);
        Assert.Contains("banme封号成功", b.Get("admin/reurl.aspx").Body);
        Assert.Equal(1L, site.Scalar("select isstop from Q_member_info where manid='banme'"));
        // The list is reloaded so that the row offers 解封, which sets isstop back to 0.
        list = b.Get("admin/Member.aspx?so=1&acc=banme&tj=1&kb=0&PageNo=1");
        b.ClickRow(list, "<td>banme</td>", "解封");
        Assert.Equal(0L, site.Scalar("select isstop from Q_member_info where manid='banme'"));

        Page rich = b.Get("admin/Member.aspx?so=1&acc=richman&tj=1&kb=0&PageNo=1");
        // Deletion is refused for richman because its balance is above the 100 limit quoted in the
        // message, and the row stays.
        b.ClickRow(rich, "<td>richman</td>", "删除");
        Assert.Contains("K币大于100将无法删除", b.Get("admin/reurl.aspx").Body);
        Assert.Equal(1L, site.Scalar("select count(*) from Q_member_info where manid='richman'"));
        // The earlier list page is reused; the delete removes both the member_info row and the
        // member_balance row.
        b.ClickRow(list, "<td>banme</td>", "删除");
        Assert.Equal(0L, site.Scalar("select count(*) from Q_member_info where manid='banme'"));
        Assert.Equal(0L, site.Scalar("select count(*) from Q_member_balance where manid='banme'"));

        // 修改 redirects to the edit page keyed by userid.
        Assert.Equal("/admin/Member_Edit.aspx?userid=richman", b.ClickRow(rich, "<td>richman</td>", "修改").Location);
    }

    [Fact]
    public void MessagesApproveToggleAndDelete()
    {
        var b = site.Admin();
        Page list = b.Get("admin/Message_List.aspx");
        Assert.Contains("<td>留言一</td>", list.Body);
        // On an approved message the 已审核 button rejects it (isstop 1); the reloaded list then
        // offers 未审核, which approves it again.
        b.ClickRow(list, "<td>留言一</td>", "已审核");
        Assert.Contains("本条留言审核不通过成功", b.Get("admin/reurl.aspx").Body);
        Assert.Equal(1L, site.Scalar("select isstop from Q_Message where body='留言一'"));
        b.ClickRow(b.Get("admin/Message_List.aspx"), "<td>留言一</td>", "未审核");
        Assert.Equal(0L, site.Scalar("select isstop from Q_Message where body='留言一'"));
        // A delete from a Browser without login leaves 留言二 in the list; only the admin's delete
        // removes it.
        new Browser(site).ClickRow(list, "<td>留言二</td>", "删除");
        Assert.Contains("留言二", b.Get("admin/Message_List.aspx").Body);
        b.ClickRow(list, "<td>留言二</td>", "删除");
        Assert.DoesNotContain("留言二", b.Get("admin/Message_List.aspx").Body);
    }

    [Fact]
    public void NewsAddEditListDelete()
    {
        var b = site.Admin();
        Page add = b.Get("admin/NewAdd.aspx");
        // An empty title is refused on the form itself and nothing is stored.
        Page empty = b.Post(add, ("txttitle", ""), ("CodefanEditor1", "正文"), ("btnAdd", "添加"));
        Assert.Contains("请输入公告标题", empty.Body);
        Assert.Equal(0L, site.Scalar("select count(*) from Q_Union_News where qbody='正文'"));
        // A post from a Browser without login stores nothing.
        new Browser(site).Post(add, ("txttitle", "外来公告"), ("CodefanEditor1", "正文"), ("btnAdd", "添加"));
        Assert.Equal(0L, site.Scalar("select count(*) from Q_Union_News where qtitle='外来公告'"));
        // On success the body is stored with the script element removed, leaving only 正文.
        Assert.Equal("/admin/reurl.aspx", b.Post(add, ("txttitle", "新公告"), ("CodefanEditor1", "正文<script>x</script>"), ("btnAdd", "添加")).Location);
        Assert.Equal("正文", site.Scalar("select qbody from Q_Union_News where qtitle='新公告'"));

        Page list = b.Get("admin/NewList.aspx");
        Assert.Contains("<td>新公告</td>", list.Body);
        // 修改 redirects to an edit URL whose form is filled with the stored title and body.
        string edit = b.ClickRow(list, "<td>新公告</td>", "修改").Location;
        Page form = b.Get(edit);
        Assert.Contains("value=\"新公告\"", form.Body);
        Assert.Contains("正文</textarea>", form.Body);
        // Saving the edit drops the javascript: href and the onclick and onerror attributes but
        // keeps the tags and text, as the stored value shows.
        b.Post(form, ("txttitle", "改过的公告"), ("CodefanEditor1", "新正文<a href=\"javascript:x()\" onclick=\"y()\">链接</a><img src=a.png onerror=z()>"), ("btnAdd", "修改"));
        Assert.Equal("新正文<a>链接</a><img src=a.png>", site.Scalar("select qbody from Q_Union_News where qtitle='改过的公告'"));

        b.ClickRow(b.Get("admin/NewList.aspx"), "<td>改过的公告</td>", "删除");
        Assert.Equal(0L, site.Scalar("select count(*) from Q_Union_News where qtitle='改过的公告'"));
    }

    [Fact]
    public void OrdersByAccountAndDateWithTotals()
    {
        var b = site.Admin();
        // Order.aspx lists paid orders; its search also turns into a redirect carrying Acc, begin
        // and end.
        Page paid = b.Get("admin/Order.aspx");
        Assert.Equal("/admin/Order.aspx?Acc=tom&begin=2011-07-20&end=2011-07-22&PageNo=1",
            b.Post(paid, ("txtAcc", "tom"), ("txtBeginDate", "2011-07-20"), ("txtEndDate", "2011-07-22"), ("btnso", "查询")).Location);
        Page p = b.Get("admin/Order.aspx?Acc=tom&begin=2011-07-20&end=2011-07-22&PageNo=1");
        Assert.Contains("<td>P1</td>", p.Body);
        // Totals follow the filter: one order of 30 for tom within the range, 50 for tom with no
        // dates, and 60 for all accounts over a later range.
        Assert.Contains("充值金额:30元", p.Body);
        Assert.Contains("共1条记录", p.Body);
        Assert.Contains("充值金额:50元", b.Get("admin/Order.aspx?Acc=tom&begin=&end=&PageNo=1").Body);
        Assert.Contains("充值金额:60元", b.Get("admin/Order.aspx?Acc=&begin=2011-07-24&end=2011-08-01&PageNo=1").Body);

        // Order_1.aspx lists unpaid orders only, so U1 appears and the paid P1 does not.
        Page unpaid = b.Get("admin/Order_1.aspx?Acc=tom&begin=2011-07-21&end=2011-07-21&PageNo=1");
        Assert.Contains("<td>U1</td>", unpaid.Body);
        Assert.DoesNotContain("<td>P1</td>", unpaid.Body);

        // Order_2.aspx totals both the points and the money for the filtered rows.
        Assert.Contains("充值点数:100K币，充值金额:10元", b.Get("admin/Order_2.aspx?Acc=tom&begin=&end=&PageNo=1").Body);
        Assert.Contains("充值点数:200K币，充值金额:20元", b.Get("admin/Order_2.aspx?Acc=&begin=2011-08-01&end=2011-08-03&PageNo=1").Body);
    }

    [Fact]
    public void ExchangeGiftGirlsAndSupportRecords()
    {
        var b = site.Admin();
        // Exchange totals for girl1 report points and money separately.
        Assert.Contains("已兑换点数:10000K币，已兑换金额:5元", b.Get("admin/Exchange_Query.aspx?Acc=girl1&begin=2011-07-01&end=2011-07-31&PageNo=1").Body);
        // group picks a gift type; group=0 together with an account and a range totals only that
        // girl's gifts.
        Page flowers = b.Get("admin/Gift_Query.aspx?group=4&Acc=&begin=&end=&PageNo=1");
        Assert.Contains("礼物点数统计:100K币", flowers.Body);
        Assert.Contains("礼物点数统计:80K币", b.Get("admin/Gift_Query.aspx?group=0&Acc=girl1&begin=2011-07-21&end=2011-07-22&PageNo=1").Body);

        Page girls = b.Get("admin/GirlList.aspx?Mid=1");
        Assert.Contains("<td>girl1</td>", girls.Body);
        // The buttons on a girl's row redirect to the exchange and gift queries filled in with her
        // account and empty dates.
        Assert.Equal("/admin/Exchange_Query.aspx?Acc=girl1&begin=&end=&PageNo=1", b.ClickRow(girls, "<td>girl1</td>", "兑点记录").Location);
        Assert.Equal("/admin/Gift_Query.aspx?group=0&Acc=girl1&begin=&end=&PageNo=1", b.ClickRow(girls, "<td>girl1</td>", "礼物记录").Location);

        Page support = b.Get("admin/Support.aspx");
        // Pending support items are shown in red, handled ones as plain text.
        Assert.Contains("<td>无法登陆</td><td>帐号</td><td><font color=red>等待处理</font></td>", support.Body);
        Assert.Contains("<td>充值未到帐</td><td>充值</td><td>处理成功</td>", support.Body);
    }
}
