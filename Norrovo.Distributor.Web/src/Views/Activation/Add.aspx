<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<AddActivationModel>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Activate</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2>Activate a license</h2>
  <% using (Html.BeginForm("Add", "Activation", FormMethod.Post)) { %>
    <%: Html.ValidationSummary() %>
    <%: Html.LabelFor(m => m.ActivationKey) %> <%: Html.TextBoxFor(m => m.ActivationKey) %>
    <%: Html.HiddenFor(m => m.PostToken) %>
    <input type="hidden" name="OnlineActivation" value="true" />
    <input type="submit" value="Activate" />
  <% } %>
  <% if (Model != null && !string.IsNullOrEmpty(Model.ManualActivationRequest)) { %>
    <pre><%: Model.ManualActivationRequest %></pre>
  <% } %>
</asp:Content>
