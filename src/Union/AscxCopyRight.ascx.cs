/*
 * User control whose only member is a public Myconfig instance, created with the control.
 */
using System;
using System.Web.UI;
using QCHAT_Code;
namespace QCHAT2010v4_Web
{
    public class Union_AscxCopyRight : System.Web.UI.UserControl
    {
        public Myconfig my = new Myconfig();
    }
}
