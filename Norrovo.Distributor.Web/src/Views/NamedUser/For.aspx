<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<ProductModel>" %>
<asp:Content ContentPlaceHolderID="TitleContent" runat="server">Named users of <%: Model.Name %> <%: Model.Version %></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <h2>Named users of <%: Model.Name %> <%: Model.Version %></h2>
  <p><%: Norrovo.Distributor.Web.MvcApplication.Instance.VendorServices.NamedUserInstructions %></p>
  <ul id="users"></ul>
  <form id="assign">
    <input name="username" placeholder="user;user" /> <input name="days" value="1" size="3" /> days
    <input type="submit" value="Assign" />
  </form>
  <p id="result"></p>
  <script type="text/javascript">
    var product = "<%= Url.Content("~/NamedUser/") %>{0}/<%: Model.Name %>/<%: Model.Version %>";
    function call(action, query, done) {
      var request = new XMLHttpRequest();
      request.onload = function () { document.getElementById("result").textContent = request.status == 200 ? "" : request.responseText; done(request.responseText); };
      request.open("GET", product.replace("{0}", action) + (query ? "?" + query : ""));
      request.send();
    }
    function list() {
      call("NamedUserIndex", "", function (text) {
        var users = document.getElementById("users");
        users.innerHTML = "";
        JSON.parse(JSON.parse(text)).forEach(function (user) {
          var item = document.createElement("li");
          item.textContent = user.UserName + " (" + user.LockDuration + " days) ";
          var remove = document.createElement("button");
          remove.textContent = "Unassign";
          remove.onclick = function () { call("Unassign", "username=" + encodeURIComponent(user.UserName), list); };
          item.appendChild(remove);
          users.appendChild(item);
        });
      });
    }
    document.getElementById("assign").onsubmit = function () {
      call("Assign", "username=" + encodeURIComponent(this.username.value) + "&days=" + encodeURIComponent(this.days.value), list);
      return false;
    };
    list();
  </script>
</asp:Content>
