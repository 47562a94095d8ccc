<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAvatarCommentEdit.aspx.cs" Inherits="ObvaVik.WebAPI.UserAvatarCommentEdit" %>
