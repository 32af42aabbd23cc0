/*
 * Admin page that shows and edits two configuration stores. On first load it fills the form from
 * Myconfig and from the client XML; a valid postback writes the values back. config_write rewrites
 * elements under root in config.config, and clientwrite rewrites fixed columns of the first row of
 * resources/xml/qchat2010v3.xml, passing each value through Myfuncation.Encode. App.clientSet and
 * App.serverSet are set to null only when both writes return true. Either way, the result message
 * and Man_sys.aspx as return page go into cookies before the redirect to reurl.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using QCHAT_Code;

namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Man_sys : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected TextBox txttel;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txtqq;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txtcpsqq;
        protected DropDownList dpcheck;
        protected TextBox txtpaymoney;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox txtmm;
        protected TextBox txtfreeflv;
        protected TextBox txttUrl;
        protected Button btnEdit;

        public Myconfig my = new Myconfig();
        private MyCache _cache = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");//判断超级管理查询
                // Strips every non-digit from the QQ box as it is typed, but only in the browser;
                // the posted value is not filtered by this code.
                this.txtqq.Attributes.Add("onKeyUp", "value=value.replace(/[^\\d]/g,'')");

                //系统配置
                this.txttel.Text = my.thetel; //联系电话
                this.txtqq.Text = my.theqq;//联系QQ
                this.txtcpsqq.Text = my.cpsqq;//CPSQQ
                this.txtpaymoney.Text = my.moneyStr;//充值货币符号
                // If my.cpscheck matches no item in dpcheck, setting SelectedValue throws.
                this.dpcheck.SelectedValue = my.cpscheck;//允许免填邀请码

                //客户端配置
                this.txtmm.Text = Myconfig.GetClientXml("Tester");
                this.txtfreeflv.Text = Myconfig.GetClientXml("FreeHallVOD");

                this.txttUrl.Text = Myconfig.GetClientXml("ResourcesURL");
            }
        }

        //系统配置
        protected bool config_write()
        {
            // config.config sits in the application root.
            string path = System.Web.HttpContext.Current.Server.MapPath(this.Request.ApplicationPath + "/") + "config.config";

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);

                // If root or any child element named below is missing, SelectSingleNode returns
                // null, and InnerText then throws; the catch turns that into false.
                XmlNode node = doc.SelectSingleNode("root");

                node.SelectSingleNode("ServerTel").InnerText = Myfuncation.Encode(this.txttel.Text.Trim());//服务器电话
                node.SelectSingleNode("ServerQQ").InnerText = Myfuncation.Encode(this.txtqq.Text.Trim());//服务器QQ
                node.SelectSingleNode("Payment").InnerText = Myfuncation.Encode(this.txtpaymoney.Text.Trim());//货币名称
                node.SelectSingleNode("CPSQQ").InnerText = Myfuncation.Encode(this.txtcpsqq.Text.Trim());//CPSQQ
                node.SelectSingleNode("CPSCHECK").InnerText = Myfuncation.Encode(this.dpcheck.SelectedValue);//允许允许免填邀请码
                
                // The file is saved only after all five elements are set, so a failure partway
                // leaves it unchanged on disk.
                doc.Save(path);

                return true;
            }
            catch (Exception err)
            {
                Log.error("后台参数配置", err.ToString());
                return false;
            }
        }

        //客户端
        protected bool clientwrite()
        {
            //更改客户端XML配置
            string path = System.Web.HttpContext.Current.Server.MapPath(this.Request.ApplicationPath + "/resources/xml/") + "qchat2010v3.xml";
            DataSet ds = new DataSet();
            try
            {
                // ReadXml infers the table layout from the file, so indexes 3, 7 and 10 are column
                // positions in that inferred order.
                ds.ReadXml(path);
                ds.Tables[0].Rows[0][3] = Myfuncation.Encode(this.txtfreeflv.Text.Trim());//免费大厅视频
                // An empty resource URL leaves column 7 as it was, while columns 3 and 10 are
                // overwritten even with empty text.
                if (txttUrl.Text.Trim() != "")
                {
                    ds.Tables[0].Rows[0][7] = Myfuncation.Encode(this.txttUrl.Text.Trim());//资源文件服务器URL
                }
                ds.Tables[0].Rows[0][10] = Myfuncation.Encode(txtmm.Text.Trim());//是否点击测试视频直接登陆 0否 1是
                
                // AcceptChanges marks the edits as current; WriteXml then writes the whole DataSet
                // over the same file.
                ds.AcceptChanges();
                ds.WriteXml(path);
                ds.Clear();
                return true;
            }
            catch (Exception err)
            {
                Log.error("后台参数配置", err.ToString());
                return false;
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            // Page.IsValid reflects all validators on the form; if it is false, nothing is written
            // and the form renders again.
            if (this.Page.IsValid)
            {
                // The && short-circuits: clientwrite runs only if config_write succeeded. If
                // clientwrite then fails, config.config is already changed but the failure message
                // is shown.
                if (config_write() && clientwrite())
                {
                    //重置参数
                    App.clientSet = null;
                    App.serverSet = null;

                    _cache.SaveCookie("Message", "恭喜，系统配置修改成功！正在返回…", 1);
                    _cache.SaveCookie("reurl", "Man_sys.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
                else
                {
                    _cache.SaveCookie("Message", "系统配置修改失败，错误未知！正在返回…", 1);
                    _cache.SaveCookie("reurl", "Man_sys.aspx", 1);
                    Response.Redirect("reurl.aspx");
                }
            }
        }
    }
}
