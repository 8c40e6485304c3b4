<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<ProductSelectorModel>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server"><%: Model.PageCaption %></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2><%: Model.PageCaption %></h2>
  <ul>
  <% foreach (var product in Model.Products) { %>
    <li><a href="<%: Url.Content("~/" + ViewContext.RouteData.Values["controller"] + "/For/" + product.Name + "/" + product.Version) %>"><%: product.Name %> <%: product.Version %></a></li>
  <% } %>
  </ul>
</asp:Content>
