/*
 * Adds, updates or deletes a user's saved third-party photo record according to the Command field.
 * The record holds thumb and large image links, a like flag and a short description. Replies
 * follow the shared pattern: F by default, T after an action, and E: plus the message on an
 * exception. Update first reads the stored record so that its creation time and view count carry
 * over, while the other fields come from the request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObvaVik.BLL;
using ObvaVik.Model;
using System.ComponentModel;

namespace ObvaVik.WebAPI
{
    [Description("被UploadPhoto.ashx取代")]
    public class UserGatherThirdPhotoEdit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string returnValue = Output.Fail;
            try
            {
                string command = System.Web.HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request[Parameter.Command]);
                string userName = System.Web.HttpContext.Current.Request[Parameter.UserName];
                string thirdUserName = System.Web.HttpContext.Current.Request["ThirdUserName"];
                string thirdPhotoThumb = System.Web.HttpContext.Current.Request[Parameter.ThirdPhotoThumb];
                string thirdPhotoLarge = System.Web.HttpContext.Current.Request[Parameter.ThirdPhotoLarge];
                // IsLike is kept as the raw request string here, whereas the comment edit page
                // parses it to bool.
                string isLike = System.Web.HttpContext.Current.Request[Parameter.IsLike];
                string shortDescription = System.Web.HttpContext.Current.Request[Parameter.ShortDescription];
                int userGatherThirdPhotoId = 0;
                // A missing or non-numeric id parses to 0, which skips Delete and Update and
                // leaves the reply F.
                int.TryParse(System.Web.HttpContext.Current.Request[Parameter.UserGatherThirdPhotoId], out userGatherThirdPhotoId);

                if (!string.IsNullOrWhiteSpace(command))
                {
                    ObvaVik.BLL.H_UserGatherThirdPhoto bll = new ObvaVik.BLL.H_UserGatherThirdPhoto();
                    if (command.Equals(CommandParameterValue.Add, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A new record starts with ViewCount 1 and the current time as
                        // CreatedTime.
                        bll.Add(new ObvaVik.Model.H_UserGatherThirdPhoto()
                        {
                            CreatedTime = DateTime.Now,
                            IsLike = isLike,
                            ShortDescription = shortDescription,
                            ThirdPhotoLarge = thirdPhotoLarge,
                            ThirdPhotoThumb = thirdPhotoThumb,
                            ThirdUserName = thirdUserName,
                            UserName = userName,
                            ViewCount = 1
                        });
                        returnValue = Output.Success;
                    }
                    if (command.Equals(CommandParameterValue.Delete, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (userGatherThirdPhotoId > 0)
                        {
                            bll.Delete(userGatherThirdPhotoId);
                            returnValue = Output.Success;
                        }
                    }
                    if (command.Equals(CommandParameterValue.Update, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (userGatherThirdPhotoId > 0)
                        {
                            // Loads the existing row to carry over CreatedTime and ViewCount. If
                            // GetModel returns null for an unknown id, reading those properties
                            // throws and the reply becomes E: with a null reference message.
                            ObvaVik.Model.H_UserGatherThirdPhoto modelExist = bll.GetModel(userGatherThirdPhotoId);
                            // Every other field, including the user name, is replaced with this
                            // request's values, which are null when omitted.
                            bll.Update(new ObvaVik.Model.H_UserGatherThirdPhoto()
                            {
                                CreatedTime = modelExist.CreatedTime,
                                IsLike = isLike,
                                ShortDescription = shortDescription,
                                ThirdPhotoLarge = thirdPhotoLarge,
                                ThirdPhotoThumb = thirdPhotoThumb,
                                ThirdUserName = thirdUserName,
                                UserName = userName,
                                ViewCount = modelExist.ViewCount,
                                Id = userGatherThirdPhotoId
                            });
                            returnValue = Output.Success;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                returnValue = Output.Exception + ":" + ex.Message;
            }

            // Only the status code reaches the client, and Response.End stops the rest of the
            // page.
            Response.Clear();
            Response.Write(returnValue);
            Response.End();
        }
    }
}
