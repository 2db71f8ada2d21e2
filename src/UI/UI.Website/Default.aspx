<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Jalsano TDS - Sign in</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Jalsano TDS</h2>
        <asp:Label ID="lblUserName" runat="server" AssociatedControlID="txtUserName" Text="User name" />
        <asp:TextBox ID="txtUserName" runat="server" />
        <asp:Button ID="btnSignIn" runat="server" Text="Sign in" OnClick="btnSignIn_Click" />
        <p><asp:Label ID="lblMessage" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
