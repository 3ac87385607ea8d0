<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="mlist.aspx.cs" Inherits="mlist" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>mlist</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="list"></div>
        <div id="pages"></div>
    </form>
    <script type="text/javascript">
        function get(url, done) {
            var xhr = new XMLHttpRequest();
            xhr.onload = function () { done(xhr.responseText); };
            xhr.open("GET", url);
            xhr.send();
        }
        function show(page) {
            get("values.aspx?page=" + page, function (html) { document.getElementById("list").innerHTML = html; });
            return false;
        }
        get("pagecount.aspx", function (count) {
            var links = "";
            for (var i = 1; i <= count; i++)
                links += '<a href="#" onclick="return show(' + i + ')">' + i + '</a> ';
            document.getElementById("pages").innerHTML = links;
        });
        show(1);
    </script>
</body>
</html>
