<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Home</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2>License distribution</h2>
  <p>Activate licenses, see the products they hold, their pools and usage, and assign named users.</p>
</asp:Content>
