<%@ Application Inherits="Norrovo.Distributor.Web.MvcApplication" Language="C#" %>
