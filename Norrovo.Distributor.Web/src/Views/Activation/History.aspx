<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<IEnumerable<ActivationRecordModel>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Activation history</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2>Activation history</h2>
  <table>
    <tr><th>Activation key</th><th>Product</th></tr>
    <% foreach (var record in Model) { %>
      <tr><td><%: record.ActivationKey %></td><td><%: record.ProductId.Name %> <%: record.ProductId.Version %></td></tr>
    <% } %>
  </table>
</asp:Content>
