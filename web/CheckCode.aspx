<%@ Page Language="C#" %>
<%@ Import Namespace="System.Drawing" %>
<%@ Import Namespace="System.Drawing.Imaging" %>
<%-- 验证码：随机 4 位存入 Session CheckCode（只在服务器端），并画成图片 --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        Random rnd = new Random();
        string code = "";
        for (int i = 0; i < 4; i++) code += chars[rnd.Next(chars.Length)];
        new QCHAT_Code.MyCache().AddSession("CheckCode", code);
        using (Bitmap image = new Bitmap(60, 22))
        using (Graphics g = Graphics.FromImage(image))
        {
            g.Clear(Color.White);
            for (int i = 0; i < 20; i++) image.SetPixel(rnd.Next(60), rnd.Next(22), Color.Gray);
            g.DrawString(code, new Font("Arial", 12, FontStyle.Bold), Brushes.DarkBlue, 2, 2);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            image.Save(ms, ImageFormat.Png);
            Response.ClearContent();
            Response.ContentType = "image/png";
            Response.BinaryWrite(ms.ToArray());
        }
    }
</script>
