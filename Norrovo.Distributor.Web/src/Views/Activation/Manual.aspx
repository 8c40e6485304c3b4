<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<ManualActivationModel>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Manual activation</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2>Manual activation</h2>
  <% using (Html.BeginForm("Manual", "Activation", FormMethod.Post)) { %>
    <%: Html.ValidationSummary() %>
    <%: Html.LabelFor(m => m.ActivationKey) %> <%: Html.TextBoxFor(m => m.ActivationKey) %>
    <input type="submit" value="Create request" />
  <% } %>
  <% if (Model != null && !string.IsNullOrEmpty(Model.ManualActivationRequest)) { %>
    <% using (Html.BeginForm("DownloadRequestFile", "Activation", FormMethod.Post)) { %>
      <%: Html.TextAreaFor(m => m.ManualActivationRequest) %>
      <input type="submit" value="Download request" />
    <% } %>
  <% } %>
  <h3>Install a license file</h3>
  <% using (Html.BeginForm("Upload", "Activation", FormMethod.Post, new { enctype = "multipart/form-data" })) { %>
    <input type="file" name="LicenseFile" />
    <input type="submit" value="Upload" />
  <% } %>
</asp:Content>
