<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserContactEdit.aspx.cs" Inherits="ObvaVik.WebAPI.UserContactEdit" %>
