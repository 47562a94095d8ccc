<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAvatarEdit.aspx.cs" Inherits="ObvaVik.WebAPI.UserAvatarEdit" %>
