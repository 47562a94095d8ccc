<%@ Application Language="C#" CodeBehind="Global.asax.cs" Inherits="ObvaVik.WebAPI.Global" %>
