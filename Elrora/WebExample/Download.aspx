<%@ Page Language="C#" Inherits="Elrora.Web.UI.DownloadPage" %>
