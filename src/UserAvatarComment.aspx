<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAvatarComment.aspx.cs" Inherits="ObvaVik.WebAPI.UserAvatarComment" %>
