<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="ObvaVik.WebAPI.Default" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
