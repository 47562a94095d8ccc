<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserGatherThirdPhoto.aspx.cs" Inherits="ObvaVik.WebAPI.UserGatherThirdPhoto" %>
