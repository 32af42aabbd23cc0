namespace QCHAT2010v4_Web
{
    public partial class ekselect
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::QCHAT2010v4_Web.AscxTop AscxTop1;
        protected global::QCHAT2010v4_Web.AscxMeun AscxMeun1;
        protected global::System.Web.UI.WebControls.Label lbacc;
        protected global::System.Web.UI.WebControls.Button btnpay;
    }
}
