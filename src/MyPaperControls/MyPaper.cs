/*
 * Renders a pager for a record list and tells the caller which rows to fetch. PageCount is derived
 * from RecordCount and PageSize. PageNo clamps the PageNo query value into 1..PageCount, and
 * DataSet_StartIndex turns that page into a zero-based row offset. Render writes a summary and
 * four links through Link, which prints a plain label when the target page is out of reach.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MyPaperControls
{
    /// <summary>分页控件：链接为 PageUrl + "PageNo=n"，当前页取自地址栏 PageNo
    /// </summary>
    public class MyPaper : WebControl
    {
        public int RecordCount;
        public int PageSize = 20;
        public string PageUrl = "?";

        public int PageCount
        {
            // This is ceiling division with a floor of one page: 45 records at 20 per page gives
            // (45+19)/20 = 3, and 0 records gives 0, which is raised to 1.
            get { return Math.Max(1, (RecordCount + PageSize - 1) / PageSize); }
        }

        public int PageNo
        {
            get
            {
                int n;
                int.TryParse(HttpContext.Current.Request.QueryString["PageNo"], out n);
                // A missing or non-numeric PageNo leaves n at 0, which becomes 1; 9 with 3 pages
                // becomes 3.
                return Math.Min(Math.Max(n, 1), PageCount);
            }
        }

        public int DataSet_StartIndex
        {
            // Page 3 at 20 per page starts at row 40.
            get { return (PageNo - 1) * PageSize; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // PageNo is read once, so all four links use the same value.
            int no = PageNo;
            writer.Write("共" + RecordCount + "条记录 第" + no + "/" + PageCount + "页 ");
            Link(writer, "首页", 1, no > 1);
            Link(writer, "上一页", no - 1, no > 1);
            Link(writer, "下一页", no + 1, no < PageCount);
            Link(writer, "尾页", PageCount, no < PageCount);
        }

        private void Link(HtmlTextWriter writer, string text, int page, bool enabled)
        {
            // PageUrl is a prefix, so it must end in "?" or "&" for the link to form a valid query
            // string.
            writer.Write(enabled ? "<a href=\"" + HttpUtility.HtmlAttributeEncode(PageUrl + "PageNo=" + page) + "\">" + text + "</a> " : text + " ");
        }
    }
}
