<%@ Control Language="C#" Inherits="Norrovo.Distributor.Web.Views.Shared.Controls.Refresher" %>
<script type="text/javascript">setInterval(function () { <%= OnTimerTick %>; }, 10000);</script>
