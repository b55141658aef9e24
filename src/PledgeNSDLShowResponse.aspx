<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PledgeNSDLShowResponse.aspx.cs" Inherits="PledgeNSDLShowResponse" %>

<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Pledge Response</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="edisdata" runat="server">
            <asp:HiddenField ID="MTFResponse" runat="server" />
            <asp:Panel ID="pnlResp" runat="server">
                <div id="dvrespstatus" runat="server">
                    <asp:GridView ID="grdResp" runat="server" OnRowDataBound="grdResp_RowDataBound" />
                </div>
                <div id="dvSubmitButton" runat="server">
                    <asp:Button ID="btn_ok" runat="server" Text="OK" />
                </div>
            </asp:Panel>
        </div>
    </form>
</body>
</html>
