<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<ProductModel>" %>
<%@ Register Src="~/Views/Shared/Controls/Refresher.ascx" TagPrefix="distributor" TagName="Refresher" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Usage of <%: Model.Name %> <%: Model.Version %></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2>Usage of <%: Model.Name %> <%: Model.Version %></h2>
  <div id="usage"></div>
  <script type="text/javascript">
    function refreshUsage() {
      var request = new XMLHttpRequest();
      request.onload = function () { document.getElementById("usage").innerHTML = request.responseText; };
      request.open("GET", "<%= Url.Action("PoolUsageTable", "Usage", new { productName = Model.Name, productVersion = Model.Version }) %>");
      request.send();
    }
    refreshUsage();
  </script>
  <distributor:Refresher runat="server" OnTimerTick="refreshUsage()" />
</asp:Content>
