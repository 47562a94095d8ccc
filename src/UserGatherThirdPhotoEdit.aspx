<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserGatherThirdPhotoEdit.aspx.cs" Inherits="ObvaVik.WebAPI.UserGatherThirdPhotoEdit" %>
