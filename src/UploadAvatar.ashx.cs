/*
 * Takes a raw image body for a user and saves it under that user's Upload folder. It then makes 40
 * and 80 pixel cut thumbnails and records the new avatar as the one in use. The body is written to
 * disk first, the thumbnails are built from that saved file, and only then is the database
 * touched, so a thumbnail failure leaves files but no new row. Any exception becomes an F reply
 * with its message, and the finally block disposes the request stream on every path.
 */
using System;
using System.Web;
using System.Web.SessionState;
using ObvaVik.BLL;
using ObvaVik.Model;
using ObvaVik.Common;

namespace ObvaVik.WebAPI
{
    public class UploadAvatar : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            System.IO.Stream iStream = context.Request.InputStream;
            try
            {
                // The current tick count N is the base name shared by all three files and the
                // database row, giving N.jpg, N_40.jpg and N_80.jpg.
                string fileNameNumString = DateTime.Now.Ticks.ToString();
                // Buffer to hold the chunks that are read 
                byte[] buffer = new Byte[4096];

                int bytesRead = 0;

                string userName = context.Request[Parameter.UserName];

                // A blank user name skips all work, so the reply body is empty and carries no
                // status code.
                if (!string.IsNullOrWhiteSpace(userName))
                {
                    string serverMapPath = context.Server.MapPath(string.Format("~/Upload/{0}", userName));
                    // Rejects names whose mapped folder resolves outside Upload, such as ones
                    // containing ..; because a separator is appended, the Upload folder itself is
                    // rejected too. The ArgumentException reaches the outer catch and comes back
                    // as an F reply.
                    if (!System.IO.Path.GetFullPath(serverMapPath).StartsWith(System.IO.Path.GetFullPath(context.Server.MapPath("~/Upload")) + System.IO.Path.DirectorySeparatorChar))
                    {
                        throw new ArgumentException(Parameter.UserName);
                    }
                    bool isExist = System.IO.Directory.Exists(serverMapPath);
                    if (!isExist)
                    {
                        System.IO.Directory.CreateDirectory(serverMapPath);
                    }

                    //将截取的头像保存成文件 
                    string fileName = serverMapPath + "/" + fileNameNumString + ".jpg";
                    string fileName40 = serverMapPath + "/" + fileNameNumString + "_40.jpg";
                    string fileName80 = serverMapPath + "/" + fileNameNumString + "_80.jpg";

                    // Copies the body in 4 KB chunks until Read returns 0. The using block closes
                    // the file before MakeThumbnail reopens it.
                    using (System.IO.FileStream fs = System.IO.File.Create(fileName, 4096))
                    {
                        // Read the data in buffer
                        while ((bytesRead = iStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // Write the data 
                            fs.Write(buffer, 0, bytesRead);
                        }
                    }

                    try
                    {
                        ImageHelper.MakeThumbnail(fileName, fileName40, 40, 40, "Cut");
                        ImageHelper.MakeThumbnail(fileName, fileName80, 80, 80, "Cut");
                    }
                    catch
                    {
                        throw;
                    }

                    try
                    {
                        ObvaVik.BLL.H_UserAvatar bll = new ObvaVik.BLL.H_UserAvatar();
                        var userAvatar = bll.GetModel(userName);
                        // The previous avatar row is marked not in use before the new row is
                        // added, so the old and new rows are not both flagged IsUse.
                        if (userAvatar != null && !string.IsNullOrWhiteSpace(userAvatar.Avatar))
                        {
                            userAvatar.IsUse = false;
                            bll.Update(userAvatar);
                        }
                        // Only bare file names are stored, with no folder. Avatar holds the 40
                        // pixel name and AvatarThumb the 80 pixel one.
                        bll.Add(new ObvaVik.Model.H_UserAvatar()
                        {
                            Avatar = fileNameNumString + "_40.jpg",
                            AvatarLarge = fileNameNumString + ".jpg",
                            AvatarThumb = fileNameNumString + "_80.jpg",
                            CreatedTime = DateTime.Now,
                            IsUse = true,
                            UserName = userName,
                            ViewCount = 1
                        });
                    }
                    catch
                    {
                        throw;
                    }

                    context.Response.ContentType = "text/plain";
                    // On success the reply is T followed by the relative path of the full image,
                    // e.g. T:Upload/<user>/N.jpg.
                    context.Response.Write(Output.Success + ":Upload/" + userName + "/" + fileNameNumString + ".jpg");
                }
            }
            catch (Exception ex)
            {
                context.Response.ContentType = "text/plain";
                context.Response.Write(Output.Fail + ":" + ex.Message);
            }
            finally
            {
                iStream.Dispose();
            }
        }

        /// <summary>
        /// Returning false means ASP.NET does not reuse this handler instance for another request.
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
