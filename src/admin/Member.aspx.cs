/*
 * Lists the current host's members in a paged repeater and handles the per-row ban toggle, delete
 * and edit commands. On the first request, Page_Load reads the query string and either filters by
 * a level code taken from "group" or runs a search described by "so", "acc", "tj" and "kb". It
 * hands off to Bindbylevel or Bindbyso, and each of these builds a row query and a matching count
 * query. Each sets MyPaper1's record count and page URL, then fills only the current page of rows
 * into Repeater1. The search button never binds directly: it redirects back here with the search
 * in the query string, so paging links replay the same search. Row commands save a message and
 * return URL through _cache, then redirect to reurl.aspx.
 */
namespace QCHAT2010v4_Web
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class QCHATVADM_Member : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected MyPaperControls.MyPaper MyPaper1;
        protected System.Web.UI.WebControls.DropDownList dpfl;
        protected System.Web.UI.WebControls.TextBox txtname;
        protected System.Web.UI.WebControls.DropDownList dp1;
        protected System.Web.UI.WebControls.TextBox txtkb;
        protected System.Web.UI.WebControls.Button btnso;
        /// <summary>
        /// One instance per page request. Its SaveCookie stores the "Message" and "reurl" values
        /// that are set just before each redirect to reurl.aspx.
        /// </summary>
        QCHAT_Code.MyCache _cache = new QCHAT_Code.MyCache();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                // Runs Admin_dn.aspx inside this request before any binding. stop_Click and
                // del_Click repeat the call before they act.
                Server.Execute("Admin_dn.aspx");
                // A client-side keyup handler strips every non-digit from txtkb, so typing 12a3
                // leaves 123. An empty box is caught by the emptiness check in btnso_Click.
                txtkb.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");
                // When both keys are present, "so" wins, because it is tested first below.
                if (Request.QueryString["group"] != null || Request.QueryString["so"] != null)
                {
                    // Any exception raised while parsing the query values or running Bindbyso
                    // lands in the catch below, which shows the unfiltered list. For example,
                    // so=abc fails in Convert.ToInt16, and so=70000 overflows Int16.
                    try
                    {
                        if (Request.QueryString["so"] != null)
                        {
                            int so = Convert.ToInt16(Request.QueryString["so"]);
                            string acc = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["acc"]);
                            string tj = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["tj"]);
                            string kb = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["kb"]);
                            // Turns the numeric tj code carried in URLs back into a comparison
                            // operator: 1 gives ">", 2 gives "=", and 3 gives "<". Any other value
                            // is left as it is, and Bindbyso then replaces it with ">".
                            switch (tj)
                            {
                                case "1":
                                    tj = ">";
                                    break;

                                case "2":
                                    tj = "=";
                                    break;

                                case "3":
                                    tj = "<";
                                    break;
                            }
                            // so=1 searches account and nickname text, so=2 compares remainPoint
                            // against kb, and any other number shows every member.
                            switch (so)
                            {
                                case 1:
                                    Bindbyso(acc, "", 0, 1);
                                    break;

                                case 2:
                                    // A non-numeric kb makes Convert.ToInt32 throw, and the catch
                                    // below then falls back to Bindbylevel(0).
                                    Bindbyso("", tj, Convert.ToInt32(kb), 2);
                                    break;

                                default:
                                    Bindbylevel(0);
                                    break;
                            }
                        }
                        else
                        {
                            // Only the codes 1 to 6 and 8 are passed through. Any other number,
                            // including 7, falls to the default and lists all members. For
                            // example, group=7 shows every member.
                            int level = Convert.ToInt16(Request.QueryString["group"]);
                            switch (level)
                            {
                                case 1:
                                    Bindbylevel(1);
                                    break;

                                case 2:
                                    Bindbylevel(2);
                                    break;

                                case 3:
                                    Bindbylevel(3);
                                    break;

                                case 4:
                                    Bindbylevel(4);
                                    break;

                                case 5:
                                    Bindbylevel(5);
                                    break;

                                case 6:
                                    Bindbylevel(6);
                                    break;

                                case 8:
                                    Bindbylevel(8);
                                    break;

                                default:
                                    Bindbylevel(0);
                                    break;
                            }
                        }
                    }
                    catch
                    {
                        Bindbylevel(0);
                    }
                }
                else
                {
                    Bindbylevel(0);
                }
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL string literal. For
        /// example, O'Neil becomes O''Neil. A null value stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Starts with a query that matches Qlevle exactly. Level 6 then swaps in a query that also
        /// matches Qlevle 7, and level 0 swaps in one with no level filter. These overrides must
        /// come after the default assignment. Any exception is only logged, so the page renders
        /// with an empty repeater.
        /// </summary>
        private void Bindbylevel(int level)
        {
            try
            {
                QCHAT_Code.QCDB qd = new QCHAT_Code.QCDB();
                int hostid = QCHAT_Code.dbclass.gethostid();
                // The CASE turns each Qlevle code into the display column Qname, and 7 or any
                // unlisted code gets the catch-all label. The inner joins drop members that lack a
                // balance row or a host class row. The count query uses the same joins, so its
                // total matches the listed rows.
                string sql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.lastlogindate as lastdt,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.Qlevle=" + level + " and A.hostid=" + hostid + " order by A.Regdate Desc";
                string sql0 = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.hostid=" + hostid + " and A.Qlevle=" + level;
                // Level 7 never comes from Page_Load's switch, but this check still treats it like
                // 6.
                if (level == 6 || level == 7)
                {
                    sql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.lastlogindate as lastdt,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and (A.Qlevle=6 or A.Qlevle=7) and A.hostid=" + hostid + " order by A.Regdate Desc";
                    sql0 = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.hostid=" + hostid + " and (A.Qlevle=6 or A.Qlevle=7)";
                }
                if (level == 0)
                {
                    sql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.lastlogindate as lastdt,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.hostid=" + hostid + " order by A.Regdate Desc";
                    sql0 = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.hostid=" + hostid + " and A.manid=B.manid";
                }

                // The total drives the pager. The page URL keeps the level so that other pages
                // stay filtered; level 3 gives "?group=3&", and the trailing & leaves room for a
                // further parameter such as PageNo.
                MyPaper1.RecordCount = qd.GetCount(sql0);
                MyPaper1.PageUrl = "?group=" + level + "&";
                DataSet ds = new DataSet();
                SqlDataAdapter SqlDA = qd.GetDataAdapter(sql);
                // This Fill overload skips rows before DataSet_StartIndex and keeps at most
                // PageSize rows, in a table named "MemberList".
                SqlDA.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "MemberList");
                Repeater1.DataSource = ds;
                Repeater1.DataBind();
                // Runs after DataBind, which has already built the repeater items from the rows.
                ds.Clear();
                ds.Dispose();
                SqlDA.Dispose();
            }
            catch (Exception ex)
            {
                QCHAT_Code.Log.error("后台会员查询", ex.ToString());
            }
        }

        /// <summary>
        /// fl=1 matches accText anywhere in manid or nickname. Any other fl compares remainPoint
        /// with kb using tj. There is no try/catch here, so a failure goes up to Page_Load's catch,
        /// which shows the full list instead.
        /// </summary>
        private void Bindbyso(string acc, string tj, int kb, int fl)
        {
            QCHAT_Code.QCDB qd = new QCHAT_Code.QCDB();
            string sql;
            string sql0;
            int hostid = QCHAT_Code.dbclass.gethostid();
            // Only the quotes are doubled, so % and _ typed into acc still act as LIKE wildcards.
            string accText = SqlText(acc);
            if (fl == 1)
            {
                sql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.lastlogindate as lastdt,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and (A.manid like '%" + accText + "%' or A.nickname like '%" + accText + "%') and A.hostid=" + hostid + " order by A.Regdate Desc";
                sql0 = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.hostid=" + hostid + " and (A.manid like '%" + accText + "%' or A.nickname like '%" + accText + "%')";
            }
            else
            {
                // Limits the operator to these three. Anything else becomes ">", so only one of
                // them is ever placed into the SQL.
                if (tj != ">" && tj != "=" && tj != "<")
                {
                    tj = ">";
                }
                // The operator and kb are written straight after the column. tj "<" with kb 50
                // gives "B.remainPoint <50".
                sql = "select A.manid as userid,A.nickname as thename,A.passwd as pwd,B.remainPoint as Point,B.payover,(case A.Qlevle when 0 then  '注册用户' when 1 then  '普通用户' when 2 then  '试看用户' when 3 then  'VIP' when 4 then  '富豪' when 5 then  '超级富豪' when 6 then  '主播' when 8 then  '管理员' else '其它用户' end) as Qname,A.Regdate,A.lastlogindate as lastdt,A.loginip as theip,A.isstop,C.hostTitel as fz from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.hostid=" + hostid + " and B.remainPoint " + tj + kb;
                sql0 = "select count(*) from Q_member_info A, Q_member_balance B,Q_Host_Class C where A.hostid=C.hid and A.manid=B.manid and A.hostid=" + hostid + " and B.remainPoint " + tj + kb;
            }

            MyPaper1.RecordCount = qd.GetCount(sql0);
            // Reverses Page_Load's mapping so the pager URL carries the numeric code. On the fl=1
            // path tj is "", so zFlag stays "1".
            string zFlag = "1";
            switch (tj)
            {
                case ">":
                    zFlag = "1";
                    break;

                case "=":
                    zFlag = "2";
                    break;

                case "<":
                    zFlag = "3";
                    break;
            }
            // For a points search this becomes, for example, "?so=2&acc=&tj=3&kb=100&". Page_Load
            // passes "" for acc in that case, and encoding "" gives "".
            MyPaper1.PageUrl = "?so=" + fl + "&acc=" + HttpUtility.UrlEncode(acc) + "&tj=" + zFlag + "&kb=" + kb + "&";
            DataSet ds = new DataSet();
            SqlDataAdapter SqlDA = qd.GetDataAdapter(sql);
            SqlDA.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "MemberSo");
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
            SqlDA.Dispose();
        }

        /// <summary>
        /// Toggles the ban flag of the account carried in the command name. If the stored isstop
        /// reads "0", it writes 1 with the ban label. Any other result writes 0 with the unban
        /// label, and that includes a missing account. When QC_39 returns 0 or less, nothing is
        /// saved and the postback simply renders again.
        /// </summary>
        protected void stop_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            string acc = QCHAT_Code.Myfuncation.Firecode(Convert.ToString(e.CommandName));
            QCHAT_Code.QCDB qd = new QCHAT_Code.QCDB();
            string sql1 = "select isstop from Q_member_info where manid='" + SqlText(acc) + "'";
            int isstop = 0;
            string text = "解封";
            if (qd.GetExecuteScalar(sql1) == "0")
            {
                isstop = 1;
                text = "封号";
            }
            if (QCHAT_Code.Stored.QC_39(acc, isstop) > 0)
            {
                _cache.SaveCookie("Message", "恭喜，" + acc + text + "成功！正在返回…", 1);
                // Request.Url includes the query string, so the return lands on the same filter
                // and page.
                _cache.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }

        /// <summary>
        /// Every non-positive result from QC_40 gets the failure message. Both branches save the
        /// current URL and redirect to reurl.aspx.
        /// </summary>
        protected void del_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            string acc = QCHAT_Code.Myfuncation.Firecode(Convert.ToString(e.CommandName));
            if (QCHAT_Code.Stored.QC_40(acc) > 0)
            {
                _cache.SaveCookie("Message", "恭喜，" + acc + "删除成功！正在返回…", 1);
                _cache.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _cache.SaveCookie("Message", "删号失败，K币大于100将无法删除！正在返回…", 1);
                _cache.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }

        /// <summary>
        /// Unlike stop_Click and del_Click, this handler does not run Admin_dn.aspx. The user id
        /// from the command name goes into the edit URL unencoded.
        /// </summary>
        protected void edit_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string userid = Convert.ToString(e.CommandName);
            _cache.SaveCookie("reurl", Request.Url.ToString(), 1);
            Response.Redirect("Member_Edit.aspx?userid=" + userid + "");
        }

        /// <summary>
        /// Turns the search form into query values and redirects, so Page_Load does the binding. A
        /// text search sends the placeholders tj=1&amp;kb=0, and an empty text box does nothing.
        /// For a points search, dp1 "&lt;" and txtkb "50" give
        /// "Member.aspx?so=2&amp;acc=q&amp;tj=3&amp;kb=50&amp;PageNo=1". Page_Load ignores acc on
        /// that path.
        /// </summary>
        protected void btnso_Click(object sender, System.EventArgs e)
        {
            if (dpfl.SelectedValue == "1")
            {
                string acc = QCHAT_Code.Myfuncation.Firecode(txtname.Text.Trim());
                if (acc != "")
                {
                    Response.Redirect("Member.aspx?so=1&acc=" + HttpUtility.UrlEncode(acc) + "&tj=1&kb=0&PageNo=1");
                }
            }
            else
            {
                if (txtkb.Text.Trim() != "")
                {
                    int kb = Convert.ToInt32(txtkb.Text.Trim());
                    string tj = ">";
                    switch (dp1.SelectedValue)
                    {
                        case ">":
                            tj = "1";
                            break;

                        case "=":
                            tj = "2";
                            break;

                        case "<":
                            tj = "3";
                            break;
                    }
                    Response.Redirect("Member.aspx?so=2&acc=q&tj=" + tj + "&kb=" + kb + "&PageNo=1");
                }
            }
        }
    }
}
