<%@ Page Language="C#" %>
<%@ Import Namespace="Elrora.Web.UI" %>
<%@ Register TagPrefix="elrora" Namespace="Elrora.Web.UI.WebControls" Assembly="Elrora" %>
<script runat="server">
	void Go_Click(object sender, EventArgs e)
	{
		Result.Text = "Clicked: " + Address.Address + " " + HomeState.State;
	}
</script>
<html>
<head><title><%= PageContext.Context.Title %> - <%= PageContext.Context.TitleSuffix %></title></head>
<body>
<form id="Main" runat="server">
	<elrora:DesignComment runat="server" Output="true">Example page in {1}</elrora:DesignComment>
	<elrora:AutoPrint runat="server" />
	<elrora:FrameBuster runat="server" />
	<p>Path: <%= Server.HtmlEncode(PageContext.Context.Path) %></p>
	<p>Address: <elrora:IPAddress id="Address" runat="server" /></p>
	<p>State: <elrora:USState id="HomeState" runat="server" /></p>
	<p>Name: <asp:TextBox id="Name" runat="server" /> <asp:Button id="Go" runat="server" Text="Go" OnClick="Go_Click" /></p>
	<elrora:EventTarget runat="server">
		<elrora:EventTargetEntry Control="Name" Target="Go" />
	</elrora:EventTarget>
	<p><asp:Label id="Result" runat="server" /></p>
	<p><a href="Download.aspx?file=readme.txt">Download readme.txt</a> - <a href="Dump.aspx">Dumps</a></p>
</form>
</body>
</html>
