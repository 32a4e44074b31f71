<%@ Page Language="C#" %>
<%--
	Stand-in for the vendor's licence server at www.webskin-vendor.example: the free developer
	licence download that Setup's SelectLicenseStep asks for. A licence server stand-in issues no
	licence: every request is refused with 403 Forbidden.
--%>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		Response.StatusCode = 403;
		Response.StatusDescription = "Forbidden";
		Response.Write("No licence is issued here.");
		Response.End();
	}
</script>
