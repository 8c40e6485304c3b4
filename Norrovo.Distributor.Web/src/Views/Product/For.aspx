<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<ProductLicenseModel>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server"><%: Model.Product.Name %> <%: Model.Product.Version %></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2><%: Model.Product.Name %> <%: Model.Product.Version %></h2>
  <p><%: Html.ActionLink("Pool", "For", "Pool", new { productName = Model.Product.Name, productVersion = Model.Product.Version }, null) %></p>
  <% foreach (var license in Model.Licenses) { %>
    <h3><%: license.ActivationKey %></h3>
    <table>
      <tr><th>State</th><td><%: license.InternalState %></td></tr>
      <tr><th>Evaluation</th><td><%: license.IsEvaluation %></td></tr>
      <tr><th>Renewable</th><td><%: license.IsRenewable %></td></tr>
      <tr><th>Distributor</th><td><%: license.IsDistributor %></td></tr>
      <tr><th>Virtual machines allowed</th><td><%: license.IsVmAllowed %></td></tr>
      <tr><th>Revision</th><td><%: license.Revision %></td></tr>
      <tr><th>Expires</th><td><%: license.ActualExpirationDate %></td></tr>
      <tr><th>Can be checked out</th><td><%: license.CanBeCheckedOut %></td></tr>
      <tr><th>Seat based</th><td><%: license.IsSeatBased %></td></tr>
      <tr><th>Named users</th><td><%: license.RequiresNamedUsers %> <%: license.NamedUserLockDuration %></td></tr>
    </table>
    <table>
      <tr><th>Feature</th><th>Concurrent usage</th><th>Expires</th><th>Total usage</th><th>Working time</th></tr>
      <% foreach (var feature in license.Features) { %>
        <tr><td><%: feature.Name %></td><td><%: feature.ConcurrentUsageLimit %></td><td><%: feature.ExpireDate %></td><td><%: feature.TotalUsageLimit %></td><td><%: feature.WorkingTimeLimit %></td></tr>
      <% } %>
    </table>
  <% } %>
</asp:Content>
