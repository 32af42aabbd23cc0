/*
 * End-to-end tests of the admin back office against a running site. Each test takes a logged-in
 * browser from the shared site fixture, fetches or posts admin pages, and checks the HTML,
 * redirect targets, and database values read through site.Scalar. Posts from a fresh Browser with
 * no login show that a page refuses changes. Tests change shared data, such as deleting uid 4 and
 * mgr2, so they depend on the fixture's seeded rows. The settings test restores the two files it
 * rewrites.
 */
using Xunit;

// 后台（二）：联盟统计、联盟帐号、系统配置、经理人
[Collection("site")]
public class AdminSettingsTests
{
    readonly Site site;
    public AdminSettingsTests(Site site) { this.site = site; }

    [Fact]
    public void UnionStatisticsPerDaySinceStartOrInRange()
    {
        var b = site.Admin();
        // Without theID, the statistics page redirects to the account list.
        Assert.Equal("/admin/Deputy.aspx", b.Get("admin/Union_Statistics.aspx").Location);

        Page recent = b.Get("admin/Union_Statistics.aspx?theID=2");
        // Occurrences of "$reg&#39;" are counted by splitting. theID=2 gives 3 day rows, one of
        // them today.
        Assert.Equal(3, recent.Body.Split("$reg&#39;").Length - 1);
        Assert.Contains(DateTime.Now.ToString("yyyy年MM月dd日"), recent.Body);

        Page old = b.Get("admin/Union_Statistics.aspx?theID=1");
        // The default view of uid 1 has 51 day rows, none of them in 2011.
        Assert.Equal(51, old.Body.Split("$reg&#39;").Length - 1);
        Assert.DoesNotContain("2011年", old.Body);
        Page longRange = b.Get("admin/Union_Statistics.aspx?theID=1&begin=2011-07-01&end=2011-08-25");
        // July 1 to August 25 is 56 days, yet the page still shows 51 rows, and the totals line
        // covers that page.
        Assert.Equal(51, longRange.Body.Split("$reg&#39;").Length - 1);
        Assert.Contains("当前页总计注册帐号:1个，充值金额:30元", longRange.Body);

        Page range = b.Get("admin/Union_Statistics.aspx?theID=1&begin=2011-07-20&end=2011-07-22");
        Assert.Contains("<span id=\"lbacc\">union1</span>", range.Body);
        Assert.Contains("当前页总计注册帐号:1个，充值金额:30元", range.Body);
        // Posting the search form redirects to a GET with begin and end in the query string.
        Assert.Equal("/admin/Union_Statistics.aspx?theID=1&begin=2011-07-20&end=2011-07-22",
            b.Post(range, ("txtBeginDate", "2011-07-20"), ("txtEndDate", "2011-07-22"), ("btnso", "查询")).Location);
        // ClickRow finds the row by its date text and follows the cell with the given value. The
        // amount opens payments, and the count opens registrations.
        Assert.Equal("/admin/Union_pay.aspx?did=2011-07-21&Aid=1&Acc=union1", b.ClickRow(range, "2011年07月21日", "30").Location);
        Assert.Equal("/admin/Union_reg.aspx?did=2011-07-21&Aid=1&Acc=union1", b.ClickRow(range, "2011年07月21日", "1").Location);
    }

    [Fact]
    public void UnionPaymentsOfADayAndRegistrationsByHour()
    {
        var b = site.Admin();
        Page pay = b.Get("admin/Union_pay.aspx?did=2011-07-21&Aid=1&Acc=union1");
        Assert.Contains("<td>unionmem1</td><td>30</td>", pay.Body);
        Assert.Contains("当前页总计充值金额:30元", pay.Body);
        Page reg = b.Get("admin/Union_reg.aspx?did=2011-07-21&Aid=1&Acc=union1");
        // The registration page draws one bar per hour. Hour 10 holds the single registration at
        // width 1px, and hour 9 has none.
        Assert.Contains(">10</td><td valign=middle align=left><div style=\"width: 1px;", reg.Body);
        Assert.Contains(">9</td><td valign=middle align=left><div style=\"width: 0px;", reg.Body);
        // The Acc parameter is shown HTML-encoded on both pages.
        Assert.Contains("<span id=\"lbacc\">union&lt;1&gt;</span>", b.Get("admin/Union_pay.aspx?did=2011-07-21&Aid=1&Acc=union%3C1%3E").Body);
        Assert.Contains("<span id=\"lbacc\">union&lt;1&gt;</span>", b.Get("admin/Union_reg.aspx?did=2011-07-21&Aid=1&Acc=union%3C1%3E").Body);
    }

    [Fact]
    public void SubAffiliatesWithCommissionsOrMessageWhenNone()
    {
        var b = site.Admin();
        Page sub = b.Get("admin/DeputyXiaXian.aspx?Uid=1");
        // Each sub-affiliate row shows two amounts, each marked with a 10% commission.
        Assert.Contains("<td>2</td><td>sub1</td><td>100<font color=red>×10%</font></td><td>50<font color=red>×10%</font></td>", sub.Body);
        // An account with no sub-affiliates redirects to reurl.aspx, which then shows the message.
        Assert.Equal("/admin/reurl.aspx", b.Get("admin/DeputyXiaXian.aspx?Uid=3").Location);
        Assert.Contains("此联盟帐号无关联下线资料", b.Get("admin/reurl.aspx").Body);
    }

    [Fact]
    public void UnionAccountApprovePasswordAndDelete()
    {
        var b = site.Admin();
        Page edit = b.Get("admin/Deputy_Edit.aspx?Uid=4");
        Assert.Contains("<span id=\"lbAccount\">deleteme</span>", edit.Body);
        Assert.Contains("<option selected=\"selected\" value=\"1\">", edit.Body);
        // A post without login is redirected, and the row stays.
        Assert.Equal("/admin/reurl.aspx", new Browser(site).Post(edit, ("dplist", "0"), ("txtpwd", ""), ("btnDel", "删除帐号")).Moved());
        Assert.Equal(1L, site.Scalar("select count(*) from Q_Union where uid=4"));
        // Approving sets isstop to 0. The same edit page is posted again for each button.
        b.Post(edit, ("dplist", "0"), ("txtpwd", ""), ("btnYes", "审核"));
        Assert.Contains("审核成功", b.Get("admin/reurl.aspx").Body);
        Assert.Equal(0L, site.Scalar("select isstop from Q_Union where uid=4"));
        b.Post(edit, ("dplist", "0"), ("txtpwd", "newpass1"), ("btnedit", "改密"));
        // The stored password is the MD5 hex of the password's MD5 hex plus the back salt, as
        // Stored.Password builds it.
        Assert.Equal(Site.Md5(Site.Md5("newpass1") + "SALT_PLACEHOLDER"), site.Scalar("select password from Q_Union where uid=4"));
        b.Post(edit, ("dplist", "0"), ("txtpwd", ""), ("btnDel", "删除帐号"));
        Assert.Equal(0L, site.Scalar("select count(*) from Q_Union where uid=4"));

        Page used = b.Get("admin/Deputy_Edit.aspx?Uid=1");
        Assert.Contains("<span id=\"lbqq\">12345</span>", used.Body);
        // Uid 1 has registered members, so deletion is refused and the row remains.
        b.Post(used, ("dplist", "0"), ("txtpwd", ""), ("btnDel", "删除帐号"));
        Assert.Contains("已产生注册会员的联盟ID不允许删除", b.Get("admin/reurl.aspx").Body);
        Assert.Equal(1L, site.Scalar("select count(*) from Q_Union where uid=1"));
    }

    [Fact]
    public void SystemSettingsSaveBothFiles()
    {
        string config = Path.Combine(site.WebDir, "config.config"), xml = Path.Combine(site.WebDir, "resources/xml/qchat2010v3.xml");
        // Both files are read first and written back in finally, because the test rewrites them.
        string oldConfig = File.ReadAllText(config), oldXml = File.ReadAllText(xml);
        try
        {
            var b = site.Admin();
            Page form = b.Get("admin/Man_sys.aspx");
            Assert.Contains("value=\"010-12345678\"", form.Body);
            Assert.Contains("value=\"/resources/\"", form.Body);
            var fields = new[] { ("txttel", "020-87654321"), ("txtqq", "888"), ("txtcpsqq", "999"), ("dpcheck", "1"),
                ("txtpaymoney", "金币"), ("txtmm", "1"), ("txtfreeflv", "2"), ("txttUrl", "http://res.example/"), ("btnEdit", "保存") };
            Assert.Equal("/admin/reurl.aspx", new Browser(site).Post(form, fields).Moved());
            // The anonymous post leaves config.config unchanged.
            Assert.Contains("<ServerTel>010-12345678</ServerTel>", File.ReadAllText(config));
            Assert.Equal("/admin/reurl.aspx", b.Post(form, fields).Location);
            Assert.Contains("系统配置修改成功", b.Get("admin/reurl.aspx").Body);
            Page after = b.Get("admin/Man_sys.aspx");
            Assert.Contains("value=\"020-87654321\"", after.Body);
            Assert.Contains("value=\"金币\"", after.Body);
            Assert.Contains("value=\"http://res.example/\"", after.Body);
            Assert.Contains("<option selected=\"selected\" value=\"1\">", after.Body);
            // The dpcheck choice is saved to the XML file as Tester.
            Assert.Contains("<Tester>1</Tester>", File.ReadAllText(xml));
            Assert.Contains("<ServerTel>020-87654321</ServerTel>", File.ReadAllText(config));

            // With the XML file gone, saving reports failure.
            File.Delete(xml);
            b.Post(form, fields);
            Assert.Contains("系统配置修改失败", b.Get("admin/reurl.aspx").Body);
        }
        finally
        {
            File.WriteAllText(config, oldConfig);
            File.WriteAllText(xml, oldXml);
        }
    }

    [Fact]
    public void ManagersStopUnstopAndDeleteOnlyWithoutUnions()
    {
        var b = site.Admin();
        Page list = b.Get("admin/Manager.aspx");
        // ClickRow posts the row's button. The list page fetched once is reused for later clicks.
        b.ClickRow(list, "<td>mgr3</td>", "限制登陆");
        Assert.Equal(1L, site.Scalar("select isstop from Q_Manager where account='mgr3'"));
        b.ClickRow(b.Get("admin/Manager.aspx"), "<td>mgr3</td>", "取消限制");
        Assert.Equal(0L, site.Scalar("select isstop from Q_Manager where account='mgr3'"));

        b.ClickRow(list, "<td>mgr1</td>", "删除");
        // mgr1 has affiliates under it, so it is kept.
        Assert.Contains("已产生下属站长数据无法删除", b.Get("admin/reurl.aspx").Body);
        new Browser(site).ClickRow(list, "<td>mgr2</td>", "删除");
        Assert.Equal(1L, site.Scalar("select count(*) from Q_Manager where account='mgr2'"));
        b.ClickRow(list, "<td>mgr2</td>", "删除");
        Assert.Equal(0L, site.Scalar("select count(*) from Q_Manager where account='mgr2'"));
        Assert.Equal("/admin/Manager_Billing.aspx?Mid=mgr1", b.ClickRow(list, "<td>mgr1</td>", "结算记录").Location);
    }

    [Fact]
    public void ManagerAddChecksLengthAndTakenAccount()
    {
        var b = site.Admin();
        Page add = b.Get("admin/Manager_Add.aspx");
        // Each invalid field is checked in its own post: a short account, a taken account, and a
        // short password.
        Assert.Contains("帐号为3-12位", b.Post(add, ("txtAccount", "ab"), ("txtpwd", "secret12"), ("txtrepwd", "secret12"), ("btnAdd", "添加")).Body);
        Assert.Contains("此帐号已存在", b.Post(add, ("txtAccount", "mgr1"), ("txtpwd", "secret12"), ("txtrepwd", "secret12"), ("btnAdd", "添加")).Body);
        Assert.Contains("密码为6-16位", b.Post(add, ("txtAccount", "newmgr"), ("txtpwd", "123"), ("txtrepwd", "123"), ("btnAdd", "添加")).Body);
        Assert.Equal(0L, site.Scalar("select count(*) from Q_Manager where account='newmgr'"));
        b.Post(add, ("txtAccount", "newmgr"), ("txtpwd", "secret12"), ("txtrepwd", "secret12"), ("btnAdd", "添加"));
        Assert.Contains("推广经理newmgr添加成功", b.Get("admin/reurl.aspx").Body);
        Assert.Equal(Site.Md5(Site.Md5("secret12") + "SALT_PLACEHOLDER"), site.Scalar("select password from Q_Manager where account='newmgr'"));
    }

    [Fact]
    public void ManagerBillingTotalAndNewPassword()
    {
        var b = site.Admin();
        Page billing = b.Get("admin/Manager_Billing.aspx?Mid=mgr1");
        Assert.Contains("<td>七月</td>", billing.Body);
        Assert.Contains("当前页已结算总金额:220元", billing.Body);
        // mgr3's billing has a second page, and the pager link keeps Mid.
        Assert.Contains("<a href=\"?Mid=mgr3&amp;PageNo=2\">下一页</a>", b.Get("admin/Manager_Billing.aspx?Mid=mgr3").Body);

        Page edit = b.Get("admin/Manager_Edit.aspx?Mid=mgr3");
        Assert.Contains("<span id=\"lbaccount\">mgr3</span>", edit.Body);
        b.Post(edit, ("txtpwd", "another9"), ("txtrepwd", "another9"), ("btnEdit", "修改"));
        // A changed manager password is stored with the same salted double hash.
        Assert.Equal(Site.Md5(Site.Md5("another9") + "SALT_PLACEHOLDER"), site.Scalar("select password from Q_Manager where account='mgr3'"));
    }
}
