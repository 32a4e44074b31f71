<%@ Page Language="C#" %>
<html><body><p>The page and cache dumps follow.</p></body></html>
