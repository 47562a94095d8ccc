<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserContact.aspx.cs" Inherits="ObvaVik.WebAPI.UserContact" %>
