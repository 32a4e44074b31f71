<%@ Page Language="C#" %>
<%--
	Stand-in for the vendor's update site, www.downloads.example, reached through the proxy: it
	serves the file of this folder named in the query string's "file" (Downloads.xml, the list of
	updates that UpdatesForm reads, or an update file that list names), as a download of that name.
--%>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		string name = System.IO.Path.GetFileName(Request.QueryString["file"] == null ? "" : Request.QueryString["file"]);
		string path = Server.MapPath("~/" + name);
		if (name == "" || !System.IO.File.Exists(path))
		{
			Response.StatusCode = 404;
			Response.End();
		}
		Response.ContentType = name.EndsWith(".xml") ? "text/xml" : "application/octet-stream";
		Response.AddHeader("Content-Disposition", "attachment; filename=" + name);
		Response.WriteFile(path);
		Response.End();
	}
</script>
