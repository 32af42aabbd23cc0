namespace QCHAT2010v4_Web
{
    public partial class ChangPwd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::QCHAT2010v4_Web.AscxTop AscxTop1;
        protected global::QCHAT2010v4_Web.AscxMeun AscxMeun1;
        protected global::System.Web.UI.WebControls.Label lbname;
        protected global::System.Web.UI.WebControls.TextBox txtoldpwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtpwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox txtrepwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected global::System.Web.UI.WebControls.Button btnsave;
    }
}
