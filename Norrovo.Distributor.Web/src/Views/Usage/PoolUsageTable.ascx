<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<PoolUsageModel>" %>
<%@ Import Namespace="Norrovo.Distributor.Web.App_LocalResources.Views.Usage" %>
<% if (Model != null) { %>
<p>Total: <%: Model.Summary.TotalLimitedResourcesDisplayString %>, available: <%: Model.Summary.Available %></p>
<table>
  <tr>
    <th><%: PoolLeaseUsageHeaders.AllocatedTo %></th>
    <% foreach (var header in Model.LeaseTagHeaders) { %><th><%: header %></th><% } %>
    <th><%: PoolLeaseUsageHeaders.Remaining %></th>
    <th><%: PoolLeaseUsageHeaders.Details %></th>
  </tr>
  <% foreach (var lease in Model.Leases) { %>
  <tr>
    <td><%: lease.Identity %></td>
    <% foreach (var value in lease.LeaseTagValues) { %><td><%: value %></td><% } %>
    <td><%: lease.SummaryTtl %></td>
    <td>
      <table>
        <tr>
          <th><%: PoolLeaseItemHeaders.Features %></th>
          <% foreach (var header in lease.LeaseItemTagHeaders) { %><th><%: header %></th><% } %>
          <th><%: PoolLeaseItemHeaders.Remaining %></th>
        </tr>
        <% foreach (var item in lease.Items) { %>
        <tr>
          <td><%: item.Features %></td>
          <% foreach (var value in item.LeaseItemTagValues) { %><td><%: value %></td><% } %>
          <td><%: item.ItemTtl %></td>
        </tr>
        <% } %>
      </table>
    </td>
  </tr>
  <% } %>
</table>
<% } %>
