/*
 * Takes a raw image upload from the request body and stores it in a per-user folder under
 * ~/Upload, together with a 320×320 thumbnail made by ImageHelper. Once both files exist, it
 * records a photo row for the user and replies in plain text with the success code and the image's
 * site-relative path. An error replies with the failure code and message, and the input stream is
 * disposed on every path.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Xml.Serialization;
using ObvaVik.BLL;
using ObvaVik.Common;

namespace ObvaVik.WebAPI
{
    public class UploadPhoto : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            System.IO.Stream inputStream = context.Request.InputStream;
            try
            {
                // The current tick count names both files: ticks T give T.jpg and T_320.jpg.
                string newName = DateTime.Now.Ticks.ToString();
                byte[] buffer = new byte[4096];
                int bytesRead = 0;

                string userName = context.Request[Parameter.UserName];
                string shortDescription = context.Request[Parameter.ShortDescription];

                // With a blank user name nothing is saved or written, so the response body is
                // empty.
                if (!string.IsNullOrWhiteSpace(userName))
                {
                    string uploadPath = context.Server.MapPath(string.Format("~/Upload/{0}", userName));
                    // The resolved user folder must lie strictly inside the Upload root. A name
                    // whose path segments lead outside the root, or resolve to the root itself,
                    // fails this test and is thrown as an argument error naming the parameter.
                    if (!System.IO.Path.GetFullPath(uploadPath).StartsWith(System.IO.Path.GetFullPath(context.Server.MapPath("~/Upload")) + System.IO.Path.DirectorySeparatorChar))
                    {
                        throw new ArgumentException(Parameter.UserName);
                    }
                    // Creates the folder on the user's first upload.
                    if (!System.IO.Directory.Exists(uploadPath))
                    {
                        System.IO.Directory.CreateDirectory(uploadPath);
                    }

                    string saveFilename = uploadPath + "/" + newName + ".jpg";
                    string saveFilenameThum = uploadPath + "/" + newName + "_320.jpg";

                    using (System.IO.FileStream fileStream = System.IO.File.Create(saveFilename, 4096))
                    {
                        // Copies the body in 4096-byte chunks until Read returns 0, so the whole
                        // image is never held in memory at once.
                        while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, bytesRead);
                        }
                    }

                    //生成缩略图
                    ImageHelper.MakeThumbnail(saveFilename, saveFilenameThum, 320, 320, "Cut");

                    //保存记录
                    H_UserGatherThirdPhoto h_UserGatherThirdPhoto = new H_UserGatherThirdPhoto();
                    // The row stores file names only, not paths; the folder follows from the user
                    // name. The same user is recorded as both owner and third-party user.
                    h_UserGatherThirdPhoto.Add(new Model.H_UserGatherThirdPhoto()
                    {
                        CreatedTime = DateTime.Now,
                        IsLike = "1",
                        ShortDescription = shortDescription,
                        ThirdPhotoLarge = newName + ".jpg",
                        ThirdPhotoThumb = newName + "_320.jpg",
                        ThirdUserName = userName,
                        UserName = userName,
                        ViewCount = 1
                    });

                    context.Response.ContentType = "text/plain";
                    // The path is relative to the site root, for example
                    // Upload/{user}/{ticks}.jpg.
                    context.Response.Write(Output.Success + ":Upload/" + userName + "/" + newName + ".jpg");
                }
            }
            catch (Exception ex)
            {
                context.Response.ContentType = "text/plain";
                context.Response.Write(Output.Fail + ":" + ex.Message);
            }
            finally
            {
                inputStream.Dispose();
            }
        }

        /// <summary>
        /// Returning false makes ASP.NET use a fresh handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
