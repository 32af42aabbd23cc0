/*
 * User control that only exposes a public Myconfig instance, my, and does nothing on load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Web
{
    public class AscxTop : System.Web.UI.UserControl
    {
        public Myconfig my = new Myconfig();
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
