<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.UserPay" %>
<%@ Register TagPrefix="uc" TagName="AscxTop" Src="AscxTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="AscxMeun" Src="AscxMeun.ascx" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>帐户充值</title></head>
<body>
<form id="form1" runat="server">
<uc:AscxTop ID="AscxTop1" runat="server" />
<uc:AscxMeun ID="AscxMeun1" runat="server" selectcss="6" />
<asp:Label ID="lbacc" runat="server" />
<p>充值金额：</p>
<label><input type="radio" name="pmoneys" value="3000" checked="checked" /><%= m3000 %>元</label>
<label><input type="radio" name="pmoneys" value="3001" /><%= m3001 %>元</label>
<label><input type="radio" name="pmoneys" value="3002" /><%= m3002 %>元</label>
<label><input type="radio" name="pmoneys" value="3003" /><%= m3003 %>元</label>
<label><input type="radio" name="pmoneys" value="3004" /><%= m3004 %>元</label>
<label><input type="radio" name="pmoneys" value="3005" /><%= m3005 %>元</label>
<label><input type="radio" name="pmoneys" value="3006" /><%= m3006 %>元</label>
<p>VIP 价格：试看 <%= vip0 %>元（<%= sTime %>分钟），VIP <%= vip1 %>元，富豪 <%= vip2 %>元，超级富豪 <%= vip3 %>元</p>
<p>付款方式：
<label><input type="radio" name="payclass" value="zfb" checked="checked" />支付宝</label>
<label><input type="radio" name="payclass" value="bank" />网上银行</label>
<a href="ekmsel.aspx">充值卡</a></p>
<asp:Button ID="btnpay" runat="server" Text="下一步" OnClick="btnpay_Click" />
</form>
</body></html>
