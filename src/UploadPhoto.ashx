<%@ WebHandler Language="C#" CodeBehind="UploadPhoto.ashx.cs" Class="ObvaVik.WebAPI.UploadPhoto" %>
