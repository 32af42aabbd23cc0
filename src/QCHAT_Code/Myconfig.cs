/*
 * Reads site settings from config.config into public fields each time a Myconfig is built. It also
 * serves client settings from a second XML file cached in App.clientSet. Read returns "" for a
 * missing element and otherwise returns the HTML-decoded text. The numeric fields are converted
 * from those strings.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Xml;

namespace QCHAT_Code
{
    /// <summary>站点配置：读取站点根目录 config.config（根节点 root）
    /// </summary>
    public class Myconfig
    {
        public string thetel;      //ServerTel 联系电话
        public string theqq;       //ServerQQ 联系QQ
        public string cpsqq;       //CPSQQ
        public string moneyStr;    //Payment 货币名称
        public string cpscheck;    //CPSCHECK 允许免填邀请码
        public string weburl;
        public string cpsurl;
        public string CallBackURL;
        public int PayChannel;
        public string PaymentKey;
        public string PaymentURL;
        public payMode pay = new payMode();

        public Myconfig()
        {
            XmlDocument doc = new XmlDocument();
            // The file is loaded from disk on every construction; this class keeps no copy.
            doc.Load(Path.Combine(HttpRuntime.AppDomainAppPath, "config.config"));
            XmlNode root = doc.SelectSingleNode("root");
            thetel = Read(root, "ServerTel");
            theqq = Read(root, "ServerQQ");
            cpsqq = Read(root, "CPSQQ");
            moneyStr = Read(root, "Payment");
            cpscheck = Read(root, "CPSCHECK");
            weburl = Read(root, "weburl");
            cpsurl = Read(root, "cpsurl");
            CallBackURL = Read(root, "CallBackURL");
            // Read gives "" for a missing element, and Convert.ToInt32("") throws FormatException.
            // PayChannel must therefore be present and numeric, and the same holds for each price
            // under pay.
            PayChannel = Convert.ToInt32(Read(root, "PayChannel"));
            PaymentKey = Read(root, "PaymentKey");
            PaymentURL = Read(root, "PaymentURL");
            // The prices sit in a pay element nested under root; if it is absent, p is null and
            // Read fails on it.
            XmlNode p = root.SelectSingleNode("pay");
            pay.M3000 = Convert.ToDouble(Read(p, "M3000"));
            pay.M3001 = Convert.ToDouble(Read(p, "M3001"));
            pay.M3002 = Convert.ToDouble(Read(p, "M3002"));
            pay.M3003 = Convert.ToDouble(Read(p, "M3003"));
            pay.M3004 = Convert.ToDouble(Read(p, "M3004"));
            pay.M3005 = Convert.ToDouble(Read(p, "M3005"));
            pay.M3006 = Convert.ToDouble(Read(p, "M3006"));
        }

        private static string Read(XmlNode node, string name)
        {
            XmlNode n = node.SelectSingleNode(name);
            // Decoding turns entities stored in the file back into plain characters.
            return n == null ? "" : HttpUtility.HtmlDecode(n.InnerText);
        }

        /// <summary>客户端配置 resources/xml/qchat2010v3.xml 中的一项</summary>
        public static string GetClientXml(string name)
        {
            if (App.clientSet == null)
            {
                DataSet ds = new DataSet();
                // ReadXml builds tables from the file's element structure, and only the first
                // table's first row is consulted.
                ds.ReadXml(Path.Combine(HttpRuntime.AppDomainAppPath, "resources/xml/qchat2010v3.xml"));
                App.clientSet = ds;
            }
            // name must be a column of that row, or the indexer throws ArgumentException.
            return HttpUtility.HtmlDecode(App.clientSet.Tables[0].Rows[0][name].ToString());
        }
    }

    /// <summary>充值金额代码 3000…3006 的价格</summary>
    public class payMode
    {
        /// <summary>
        /// Filled by the Myconfig constructor from the pay element; dbclass.checkmoney maps codes
        /// to these fields.
        /// </summary>
        public double M3000;
        public double M3001;
        public double M3002;
        public double M3003;
        public double M3004;
        public double M3005;
        public double M3006;
    }
}
