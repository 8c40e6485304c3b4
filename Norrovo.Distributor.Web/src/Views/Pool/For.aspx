<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Pool</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2>Pool of <%: ViewContext.RouteData.Values["productName"] %> <%: ViewContext.RouteData.Values["productVersion"] %></h2>
</asp:Content>
