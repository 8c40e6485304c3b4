<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<IEnumerable<ProductModel>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<ul>
<% foreach (var product in Model) { %>
  <li><%: Html.ActionLink(product.Name + " " + product.Version, "For", "Product", new { productName = product.Name, productVersion = product.Version }, null) %></li>
<% } %>
</ul>
