// 替身：Codefan.Controls.CodefanEditor 是外部的富文本编辑器控件，此处无法取得。
// 这里只是一个多行文本框，Text 随回发保留，不提供编辑器的其它功能。
using System.Web.UI.WebControls;

namespace Codefan.Controls
{
    public class CodefanEditor : TextBox
    {
        public CodefanEditor()
        {
            TextMode = TextBoxMode.MultiLine;
        }
    }
}
