namespace QCHAT2010v4_Web
{
    public partial class ekmsel
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::QCHAT2010v4_Web.AscxTop AscxTop1;
        protected global::QCHAT2010v4_Web.AscxMeun AscxMeun1;
        protected global::System.Web.UI.WebControls.Label lbacc;
        protected global::System.Web.UI.WebControls.DropDownList dpmoney;
        protected global::System.Web.UI.WebControls.TextBox txtcard;
        protected global::System.Web.UI.WebControls.TextBox txtpwd;
        protected global::System.Web.UI.WebControls.Button btnpay;
        protected global::System.Web.UI.WebControls.Label lbmsg;
    }
}
