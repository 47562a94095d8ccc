<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserGatherThirdPhotoCommentEdit.aspx.cs" Inherits="ObvaVik.WebAPI.UserGatherThirdPhotoCommentEdit" %>
