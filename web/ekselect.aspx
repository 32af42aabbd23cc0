<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.ekselect" %>
<%@ Register TagPrefix="uc" TagName="AscxTop" Src="AscxTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="AscxMeun" Src="AscxMeun.ascx" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>网上银行充值</title></head>
<body>
<form id="form1" runat="server">
<uc:AscxTop ID="AscxTop1" runat="server" />
<uc:AscxMeun ID="AscxMeun1" runat="server" selectcss="6" />
<asp:Label ID="lbacc" runat="server" />
<p>选择银行：
<label><input type="radio" name="chargetype" value="967" checked="checked" />工商银行</label>
<label><input type="radio" name="chargetype" value="964" />农业银行</label>
<label><input type="radio" name="chargetype" value="965" />建设银行</label>
<label><input type="radio" name="chargetype" value="970" />招商银行</label></p>
<asp:Button ID="btnpay" runat="server" Text="确认充值" OnClick="btnpay_Click" />
</form>
</body></html>
