/*
 * Starts a disposable copy of the web site for tests and gives them a cookie-keeping client to
 * drive it. Site copies web/ to a temp folder, adds a page that prints the session's check code,
 * and points Web.config at a free SQL port. It then launches run.sh with free loopback ports, a
 * fresh database file and init scripts, and blocks until blank.aspx answers 200. Browser sends
 * requests through that site's HTTP port without following redirects and wraps each reply in a
 * Page. Page pulls hidden fields, postback targets and redirect targets out of the HTML; Post and
 * Click build ASP.NET postbacks from them.
 */
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

// 测试用站点：在新的数据库（schema.sql + seed.sql）上，用空闲的回环端口经 run.sh 启动
// SQL Server 替身、mono-fastcgi-server4 与 nginx；web/ 复制到临时目录，测试可改其中的文件。
public class Site : IDisposable
{
    public readonly string Root, WebDir, DbFile;
    public readonly int HttpPort;
    readonly string tempDir;
    readonly Process process;

    public Site()
    {
        // Without this provider, decoding gb2312 pages into Page.Body would fail on .NET Core.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance); // 读 gb2312 的页面
        Root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(Root, "run.sh"))) Root = Path.GetDirectoryName(Root);
        tempDir = Directory.CreateTempSubdirectory("qchat-test").FullName;
        WebDir = Path.Combine(tempDir, "web");
        DbFile = Path.Combine(tempDir, "test.db");
        // The copy is what the server runs, so tests can edit it without touching the repository's
        // web/.
        Copy(Path.Combine(Root, "web"), WebDir);
        // 只在测试的站点副本中：读出本会话的验证码，测试才能像看图的人一样填写
        File.WriteAllText(Path.Combine(WebDir, "TestCheckCode.aspx"), "<%@ Page Language=\"C#\" %><%= Session[\"CheckCode\"] %>");
        HttpPort = FreePort();
        int sqlPort = FreePort(), fcgiPort = FreePort();
        string config = Path.Combine(WebDir, "Web.config");
        // 网银、充值卡网关的 ID 与 Key 不写在 Web.config 中时取数据库的设置
        File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1,1433", "127.0.0.1," + sqlPort)
            .Replace("<add key=\"oneZfID\" value=\"\" />", "").Replace("<add key=\"oneZfKey\" value=\"\" />", ""));
        var start = new ProcessStartInfo("bash", Path.Combine(Root, "run.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        // These variables are how run.sh learns the ports, folders and database for this instance.
        start.Environment["NO_BUILD"] = "1";
        start.Environment["HTTP_PORT"] = HttpPort.ToString();
        start.Environment["FCGI_PORT"] = fcgiPort.ToString();
        start.Environment["SQL_PORT"] = sqlPort.ToString();
        start.Environment["WEB_DIR"] = WebDir;
        start.Environment["RUN_DIR"] = Path.Combine(tempDir, "run");
        start.Environment["DB_FILE"] = DbFile;
        // Two paths joined by a space: the schema from the repository, then seed.sql from the test
        // output folder.
        start.Environment["INIT_SQL"] = Path.Combine(Root, "db/schema.sql") + " " + Path.Combine(AppContext.BaseDirectory, "seed.sql");
        process = Process.Start(start);
        // The redirected output and error streams are read in the background so the child's pipes
        // do not fill and block it.
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        var browser = new Browser(this);
        for (int i = 0; ; i++)
        {
            try
            {
                // Polls once a second until the stack serves a page with status 200.
                if (browser.Get("blank.aspx").Status == HttpStatusCode.OK) break;
            }
            catch (HttpRequestException) when (i < 120) { }
            Thread.Sleep(1000);
        }
    }

    public void Dispose()
    {
        // Kills the whole tree, so the servers run.sh started stop too, and waits before deleting
        // their files.
        process.Kill(true);
        process.WaitForExit();
        Directory.Delete(tempDir, true);
    }

    static int FreePort()
    {
        // Port 0 makes the OS choose a free port; the listener is stopped at once so a server can
        // bind that number.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Recursive copy; File.Copy does not overwrite, so the target must start empty, as the fresh
    /// temp folder is.
    /// </summary>
    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>直接读写数据库文件，查看页面留下的数据</summary>
    public object Scalar(string sql)
    {
        // Opens a new connection to the database file for each query and returns the first column
        // of the first row.
        using var db = new SqliteConnection("Data Source=" + DbFile);
        db.Open();
        using var cmd = new SqliteCommand(sql, db);
        return cmd.ExecuteScalar();
    }

    /// <summary>
    /// Lowercase hex of the UTF-8 bytes, always 32 characters.
    /// </summary>
    public static string Md5(string s) =>
        Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(s))).ToLower();

    /// <summary>以 README 中的首个管理员登陆后台</summary>
    public Browser Admin()
    {
        var b = new Browser(this);
        b.BackLogin("admin", "admin", "admin888");
        return b;
    }

}

/// <summary>
/// Every test class marked [Collection("site")] shares one Site, created before the first of them
/// and disposed after the last.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>
/// A snapshot of one response: status, the request URL, body decoded as text, raw bytes, and the
/// Location header or null.
/// </summary>
public class Page
{
    public HttpStatusCode Status;
    public string Url, Body, Location;
    public byte[] Raw;

    /// <summary>守卫的转向：302，只有 Object moved，没有页面内容；返回转向地址</summary>
    public string Moved()
    {
        Assert.Equal(HttpStatusCode.Found, Status);
        Assert.DoesNotContain("<form", Body);
        return Location;
    }

    public string Hidden(string name)
    {
        // Needs attributes in the order type, name, id, value; returns null when no such input
        // exists.
        Match m = Regex.Match(Body, "<input type=\"hidden\" name=\"" + Regex.Escape(name) + "\" id=\"[^\"]*\" value=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    /// <summary>某行（rowText 之后）文字为 link 的 LinkButton 的回发目标</summary>
    public string Target(string rowText, string link)
    {
        // Searches only from the first occurrence of rowText, so the first link with that text
        // after the row wins; throws if rowText is absent, and returns an empty string if no link
        // matches.
        Match m = Regex.Match(Body.Substring(Body.IndexOf(rowText)), "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + link + "</a>");
        return m.Groups[1].Value;
    }
}

/// <summary>带 Cookie 的浏览器：取页面、读隐藏字段、回发按钮或链接；不自动跟随跳转</summary>
public class Browser
{
    readonly HttpClient http;
    readonly Site site;
    public readonly CookieContainer Cookies = new CookieContainer();

    public Browser(Site site, string fromAddress = "127.0.0.1")
    {
        this.site = site;
        // Redirects are not followed so tests can read 302 statuses and Location themselves.
        var handler = new SocketsHttpHandler { CookieContainer = Cookies, AllowAutoRedirect = false };
        // Binds the socket to fromAddress before connecting, so the server sees that client
        // address.
        handler.ConnectCallback = async (ctx, token) =>
        {
            var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            socket.Bind(new IPEndPoint(IPAddress.Parse(fromAddress), 0));
            await socket.ConnectAsync(ctx.DnsEndPoint, token);
            return new NetworkStream(socket, true);
        };
        http = new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1:" + site.HttpPort + "/"), Timeout = TimeSpan.FromSeconds(120) };
    }

    public string Cookie(string name) =>
        Cookies.GetCookies(http.BaseAddress).FirstOrDefault(c => c.Name == name) is Cookie c ? WebUtility.UrlDecode(c.Value) : null;

    /// <summary>设置 Cookie，如页面用 MyCache 写下的那样编码</summary>
    public void SetCookie(string name, string value) => Cookies.Add(http.BaseAddress, new Cookie(name, WebUtility.UrlEncode(value)));

    public Page Get(string url) => Send(new HttpRequestMessage(HttpMethod.Get, url));

    /// <summary>回发：带上页面的 __VIEWSTATE 等隐藏字段与给出的输入</summary>
    public Page Post(Page page, params (string, string)[] fields)
    {
        var form = new List<KeyValuePair<string, string>>();
        // Hidden inputs whose names appear in fields are skipped, so the given values replace them
        // instead of being sent twice.
        foreach (Match m in Regex.Matches(page.Body, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
        {
            if (!fields.Any(f => f.Item1 == m.Groups[1].Value))
                form.Add(new(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
        }
        form.AddRange(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)));
        // The form action is resolved against the page's URL: a page at /Union/Default.aspx with
        // action "./Default.aspx" posts back to /Union/Default.aspx.
        string action = WebUtility.HtmlDecode(Regex.Match(page.Body, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
        var url = new Uri(new Uri(http.BaseAddress, page.Url), action);
        return Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) });
    }

    /// <summary>点击 LinkButton：__doPostBack 的目标</summary>
    public Page Click(Page page, string target, params (string, string)[] fields) =>
        Post(page, fields.Append(("__EVENTTARGET", target)).Append(("__EVENTARGUMENT", "")).ToArray());

    Page Send(HttpRequestMessage request)
    {
        // Synchronous; the body is read both as text, using the response charset, and as raw
        // bytes.
        HttpResponseMessage r = http.Send(request);
        return new Page
        {
            Status = r.StatusCode,
            Url = request.RequestUri.ToString(),
            Body = r.Content.ReadAsStringAsync().Result,
            Location = r.Headers.Location?.ToString(),
            Raw = r.Content.ReadAsByteArrayAsync().Result
        };
    }

    /// <summary>点击某行的 LinkButton</summary>
    public Page ClickRow(Page page, string rowText, string link) => Click(page, page.Target(rowText, link));

    /// <summary>提交普通表单（如 login.html）</summary>
    public Page PostForm(string url, params (string, string)[] fields) =>
        Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2))) });

    /// <summary>取验证码图片，返回图上的字（存在本会话的 Session 中）</summary>
    public string CheckCode()
    {
        // Requesting the image first stores a new code in the session; the same cookies then let
        // the helper page echo it.
        Get("CheckCode.aspx");
        return Get("TestCheckCode.aspx").Body;
    }

    /// <summary>后台登陆（admin 或 GirlManager）：取验证码（或用给出的）后提交 login.html 的表单</summary>
    public Page BackLogin(string folder, string account, string password, string code = null) =>
        PostForm(folder + "/Default.aspx", ("LoginID", account), ("LoginPWD", password), ("LogCode", code ?? CheckCode()));

    /// <summary>会员登陆：取验证码（或用给出的）后回发首页的登陆按钮</summary>
    public Page MemberLogin(string account, string password, string url = "Default.aspx", string code = null)
    {
        Page home = Get(url);
        // An image button posts its click coordinates as name.x and name.y; sending them makes the
        // page handle the login button.
        return Post(home, ("UserName", account), ("PassWord", password), ("thecode", code ?? CheckCode()), ("ibtnyes.x", "5"), ("ibtnyes.y", "5"));
    }
}
