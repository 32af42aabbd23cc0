<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Logout" %>
