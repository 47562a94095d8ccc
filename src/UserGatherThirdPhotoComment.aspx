<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserGatherThirdPhotoComment.aspx.cs" Inherits="ObvaVik.WebAPI.UserGatherThirdPhotoComment" %>
