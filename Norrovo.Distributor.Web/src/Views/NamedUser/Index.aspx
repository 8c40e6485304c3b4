<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Named users</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2>Products with named users</h2>
  <ul id="products"></ul>
  <script type="text/javascript">
    var request = new XMLHttpRequest();
    request.onload = function () {
      JSON.parse(JSON.parse(request.responseText)).forEach(function (product) {
        var link = document.createElement("a");
        link.href = "<%= Url.Content("~/NamedUser/For/") %>" + encodeURIComponent(product.Name) + "/" + encodeURIComponent(product.Version);
        link.textContent = product.Name + " " + product.Version;
        var item = document.createElement("li");
        item.appendChild(link);
        document.getElementById("products").appendChild(item);
      });
    };
    request.open("GET", "<%= Url.Action("Index", "NamedUser") %>");
    request.setRequestHeader("X-Requested-With", "XMLHttpRequest");
    request.send();
  </script>
</asp:Content>
