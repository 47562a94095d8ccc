<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAvatar.aspx.cs" Inherits="ObvaVik.WebAPI.UserAvatar" %>
