/*
 * On first load this page copies the price and duration in days for VIP levels 1 to 3 from
 * GetServerSet into public string fields for the markup. On a postback the fields are not filled
 * and stay null.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Web
{
    public class vip : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected AscxTop AscxTop1;
        protected AscxMeun AscxMeun1;

        public Myconfig my = new Myconfig();
        public String vip1;
        public String vip2;
        public String vip3;
        public String vip1days;
        public String vip2days;
        public String vip3days;
 
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // All six values come from a single GetServerSet instance, so prices and durations
                // are read together.
                GetServerSet serverset = new GetServerSet();
                this.vip1 = serverset.money_vip1.ToString();
                this.vip2 = serverset.money_vip2.ToString();
                this.vip3 = serverset.money_vip3.ToString();
                this.vip1days = serverset.vip1days.ToString();
                this.vip2days = serverset.vip2days.ToString();
                this.vip3days = serverset.vip3days.ToString();
            }
        }
    }
}
