/*
 * On first load this page renders, for the day in the did query value, the number of member
 * registrations in each hour under the session's union id. Page_Load builds the HTML table by hand
 * with 24 rows, and calls hbind once per hour to run a separate count query. Each count is used
 * both as the width in pixels of a green bar and as the label beside it. The finished markup goes
 * into the list control. Any failure, including one rethrown by hbind, redirects to
 * Statistics.aspx.
 */
using System;
using System.Globalization;
using QCHAT_Code;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace QCHAT2010v4_Web
{
    public class Union_Union_reg : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbdate;
        protected HtmlGenericControl list;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.Server.Execute("Union_dn.aspx");//加载权限
                if (Request.QueryString["did"] != null)
                {
                    try
                    {
                        String did = Request.QueryString["did"];
                        Int32 uid = Convert.ToInt32(Session["QCHATUNIONID"]);
                        // This parse checks did up front. An invalid date throws here, before any
                        // query runs.
                        lbdate.Text = Convert.ToDateTime(did + " 23:59:59").ToString("MM月dd日");
                        String hb = "<table border=0 cellpadding=4 cellspacing=1 bgcolor=#e8f3fd rules=all style=\"width:100%;border-collapse:collapse;\">";
                        hb += "<tr><th height=22 bgcolor=#F8FBFB scope=col>&nbsp;小时</th><th bgcolor=#F8FBFB scope=col>&nbsp;注册量</th></tr>";
                        String tmphb = "";
                        // Hours 0 through 23 each cost one database round trip, so a page load
                        // issues 24 count queries.
                        for (int i = 0; i < 24; i++)
                        {
                            hb += "<tr bgcolor=\"#FFFFFF\" onMouseMove=\"javascript:this.bgColor='#EFEFEF';\"	onMouseOut=\"javascript:this.bgColor='#FFFFFF';\" height=\"22\"><td style=width:60px;>" + i + "</td><td valign=middle align=left>";
                            // For example, 37 registrations in that hour gives a 37px bar followed
                            // by the text 37.
                            tmphb = hbind(i, did , uid);
                            hb += "<div style=\"width: " + tmphb + "px; line-height:22px; float:left; background-color:#009900\"></div><div style=\"float:left; line-height:22px; width:50px;\">&nbsp;" + tmphb + "</div>";
                            hb += "</td></tr>";
                        }
                        hb += "</table>";
                        list.InnerHtml = hb;
                    }
                    catch
                    {
                        // This Redirect has no false argument, unlike the one in Union_pay. It is
                        // reached for parse errors and for exceptions rethrown by hbind.
                        Response.Redirect("Statistics.aspx");
                    }
                }
                else
                {
                    Response.Redirect("Statistics.aspx");
                }
            }
        }
        /// <summary>
        /// hbind returns the registration count for hour h of day dt, as text. It logs any failure
        /// and then rethrows it to the caller.
        /// </summary>
        private String hbind(int h,String dt,Int32 uid)
        {
            try
            {
                // For did "2010-05-03" and h = 14, rhour is "20100503 14:00:00". datediff(hh,
                // ...)=0 then matches Regdate values from 14:00 up to, but not including, 15:00.
                String rhour = Convert.ToDateTime(dt).Date.AddHours(h).ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);
                QCDB qcdb = new QCDB();
                String sql = "select count(*) from Q_member_info where datediff(hh,Regdate,'" + rhour + "')=0 and uid=" + uid;

                return qcdb.GetCount(sql).ToString();
            }
            catch (Exception ex)
            {
                Log.error("联盟注册明细", ex.ToString());
                // A bare throw keeps the original stack trace, so Page_Load's catch still receives
                // the exception after it is logged.
                throw;
            }
        }
    }
}
