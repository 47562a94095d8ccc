<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserRelationship.aspx.cs" Inherits="ObvaVik.WebAPI.UserRelationship" %>
