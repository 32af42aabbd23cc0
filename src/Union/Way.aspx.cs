using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;

namespace QCHAT2010v4_Web
{
    public class Union_Way : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Union_AscxTop AscxTop1;
        protected Union_AscxCopyRight AscxCopyRight1;

        public Myconfig my = new Myconfig();

        /// <summary>
        /// Nothing runs on load, so the output comes only from the markup and the two user controls
        /// declared above.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }

}
