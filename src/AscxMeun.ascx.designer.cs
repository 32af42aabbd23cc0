namespace QCHAT2010v4_Web
{
    public partial class AscxMeun
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl meun;
    }
}
