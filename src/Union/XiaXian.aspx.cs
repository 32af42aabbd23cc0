/*
 * On first load this page lists the downline accounts of the current union. These are Q_Union rows
 * whose isuid equals the session's union id, excluding the union itself. For each downline, two
 * sums of bpmoney from Q_Union_Billing are queried: settleable (isClear=0 and bzt=1) and settled
 * (isClear=1). Nonzero sums are tagged with the cpsbd ratio as a percentage. The HTML table is
 * built as a string and assigned to xxlist. With no downlines, a single greyed placeholder row is
 * shown instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
using System.Data;

namespace QCHAT2010v4_Web
{
    public class Union_XiaXian : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected HtmlGenericControl xxlist;

        public Myconfig my = new Myconfig();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                // Union_dn.aspx runs inside this request before the query. The session value read
                // below must be set, because calling ToString on it would otherwise throw.
                Server.Execute("Union_dn.aspx");
                QCDB qcdb = new QCDB();
                // The uid<> condition stops a union whose isuid points at itself from appearing as
                // its own downline.
                String sql = "select uid,account from Q_Union where isuid=" + Session["QCHATUNIONID"].ToString() + " and uid<>" + Session["QCHATUNIONID"].ToString();
                DataSet ds = qcdb.GetDataSet(sql);
                String listhtml = "<table width=\"100%\" border=\"0\" cellpadding=\"1\" cellspacing=\"1\" align=\"center\" class=\"tbtitle\" style=\"background:#e8f3fd\">";
                listhtml += "<tr align=\"center\" bgcolor=\"#F8FBFB\" height=\"22\">";
                listhtml += "<td>序号</td><td>下线联盟帐号</td><td>可结算联盟佣金</td><td>已结算联盟佣金</td></tr>";
                if (ds.Tables[0].Rows.Count>0)
                {
                    GetServerSet serverset = new GetServerSet();
                    // cpsbd is shown multiplied by 100 with a percent sign, so 0.25 is displayed
                    // as "×25%".
                    Double bd = serverset.cpsbd * 100;
                    String sbd = bd.ToString();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // isnull turns an empty sum into 0, so a downline with no billing rows
                        // shows 0 rather than an empty cell. Only the settleable sum also requires
                        // bzt=1.
                        String sq1 = "select isnull(sum(bpmoney),0) from Q_Union_Billing where isClear=0 and bzt=1 and uid="+ds.Tables[0].Rows[i]["uid"];
                        // The settled sum has no bzt condition, so it counts every cleared row for
                        // that uid.
                        String sq2 = "select isnull(sum(bpmoney),0) from Q_Union_Billing where isClear=1 and uid=" + ds.Tables[0].Rows[i]["uid"];
                        String str1 = qcdb.GetExecuteScalar(sq1);
                        String str2 = qcdb.GetExecuteScalar(sq2);
                        // The suffix is skipped only when the scalar text is exactly "0". Zero
                        // sums therefore show bare, while any other text gets the red ratio
                        // appended.
                        if (str1 != "0")
                        {
                            str1 = str1 + "<font color=red>×"+sbd+"%</font>";
                        }
                        if (str2 != "0")
                        {
                            str2 = str2 + "<font color=red>×" + sbd + "%</font>";
                        }
                        listhtml += "<tr align='center' bgcolor=\"#FFFFFF\" onMouseMove=\"javascript:this.bgColor='#EFEFEF';\" onMouseOut=\"javascript:this.bgColor='#FFFFFF';\" height=\"22\">";
                        // The sequence number is 1-based, taken from the loop index plus one.
                        listhtml += "<td>" + (i + 1) + "</td>";
                        listhtml += "<td>" + ds.Tables[0].Rows[i]["account"] + "</td>";
                        listhtml += "<td>" + str1 + "</td>";
                        listhtml += "<td>" + str2 + "</td>";
                        listhtml += "</tr>";
                    }
                }
                else
                {
                    // The placeholder row keeps the table at four columns when the union has no
                    // downlines.
                    listhtml += "<tr align='center' bgcolor=\"#FFFFFF\" onMouseMove=\"javascript:this.bgColor='#EFEFEF';\" onMouseOut=\"javascript:this.bgColor='#FFFFFF';\" height=\"22\">";
                    listhtml += "<td><font color=#cccccc>0</font></td>";
                    listhtml += "<td><font color=#cccccc>×</font></td>";
                    listhtml += "<td><font color=#cccccc>0</font></td>";
                    listhtml += "<td><font color=#cccccc>0</font></td>";
                    listhtml += "</tr>";
                }
                // The empty footer row spans 10 columns, more than the table's four, and serves
                // only as a closing band.
                listhtml += "<tr align=\"right\" bgcolor=\"#e8f3fd\">";
                listhtml += "<td height=\"20\" colspan=\"10\" align=\"center\">";
                listhtml += "</td></tr></table>";
                xxlist.InnerHtml = listhtml;
                // The DataSet is cleared and disposed only after all of its rows have been written
                // into the HTML.
                ds.Clear();
                ds.Dispose();
            }
        }
    }
}
