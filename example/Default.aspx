<%@ Page Language="C#" ValidateRequest="false" %>
<%@ Register TagPrefix="cal" Namespace="CALVADOR.Library.Web.TextEditorControl" Assembly="CALVADOR.Library" %>
<%@ Import Namespace="CALVADOR.Library.Utility" %>
<%@ Import Namespace="CALVADOR.Library.Web.TextEditorControl" %>
<script runat="server">
    protected void Page_PreRender(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            Pages.DataSource = UtilityTool.SplitPage(Editor.Text, TextEditor.SPLIT_TEXT);
            Pages.DataBind();
        }
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>TextEditor</title>
    <script type="text/javascript" src="TextEditor/editor.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <cal:TextEditor ID="Editor" runat="server" UploadFile="true" InsertImage="true" InsertFlash="true"
            WindowMediaPlayer="true" RealPlayer="true" Code="true" SplitPage="true" />
        <input type="submit" id="Submit" value="提交" />
    </form>
    <asp:Repeater ID="Pages" runat="server">
        <ItemTemplate>
            <h3>第 <%# Container.ItemIndex + 1 %> 页</h3>
            <div class="page"><%# Container.DataItem %></div>
        </ItemTemplate>
    </asp:Repeater>
</body>
</html>
