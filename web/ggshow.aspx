<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.ggshow" ResponseEncoding="gb2312" %>
