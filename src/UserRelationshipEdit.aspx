<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserRelationshipEdit.aspx.cs" Inherits="ObvaVik.WebAPI.UserRelationshipEdit" %>
