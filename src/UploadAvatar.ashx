<%@ WebHandler Language="C#" CodeBehind="UploadAvatar.ashx.cs" Class="ObvaVik.WebAPI.UploadAvatar" %>
