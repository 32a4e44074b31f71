<%@ Application Language="C#" Inherits="Elrora.Web.ElroraHttpApplication" %>
