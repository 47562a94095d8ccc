/*
 * Adds or deletes a photo comment according to the command parameter and writes one status string
 * as the response. Add builds a comment from request values and stamps it with the current time.
 * Delete removes a comment by its id. A blank or unknown command leaves the failure code, and an
 * exception reports the exception code plus its message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObvaVik.BLL;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// ObvaVik API 回复编辑
    /// </summary>
    public partial class UserGatherThirdPhotoCommentEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            string result = Output.Fail;

            try
            {
                string command = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Command]);

                int userGatherThirdPhotoId = 0;
                // Missing or invalid ids parse to 0.
                int.TryParse(HttpContext.Current.Request[Parameter.UserGatherThirdPhotoId], out userGatherThirdPhotoId);
                string userName = HttpContext.Current.Request[Parameter.UserName];
                string commentBody = HttpContext.Current.Request[Parameter.CommentBody];
                bool isLike;
                // IsLike and IsRecommend default to true when absent or not parseable.
                // bool.TryParse accepts only true or false, in any case, so values such as 1 or 0
                // also become true.
                if (!bool.TryParse(HttpContext.Current.Request[Parameter.IsLike], out isLike)) isLike = true;
                bool isRecommend;
                if (!bool.TryParse(HttpContext.Current.Request[Parameter.IsRecommend], out isRecommend)) isRecommend = true;
                int score = 0;
                // Score defaults to 0 when absent or non-numeric.
                int.TryParse(HttpContext.Current.Request[Parameter.Score], out score);

                int userGatherThirdPhotoCommentId = 0;
                int.TryParse(HttpContext.Current.Request[Parameter.UserGatherThirdPhotoCommentId], out userGatherThirdPhotoCommentId);

                if (!string.IsNullOrWhiteSpace(command))
                {
                    H_UserGatherThirdPhotoComment h_UserGatherThirdPhotoComment = new H_UserGatherThirdPhotoComment();

                    if (command.Equals(CommandParameterValue.Add, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Values are stored as parsed: a missing photo id is stored as 0, and
                        // missing user name or body as null.
                        h_UserGatherThirdPhotoComment.Add(new Model.H_UserGatherThirdPhotoComment()
                        {
                            CommentBody = commentBody,
                            CommentTime = DateTime.Now,
                            CommentUserName = userName,
                            IsLike = isLike,
                            IsRecommend = isRecommend,
                            Score = score,
                            UserGatherThirdPhotoId = userGatherThirdPhotoId
                        });
                        result = Output.Success;
                    }

                    if (command.Equals(CommandParameterValue.Delete, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Delete needs a positive comment id. The 0 from a missing value leaves
                        // the failure code.
                        if (userGatherThirdPhotoCommentId > 0)
                        {
                            h_UserGatherThirdPhotoComment.Delete(userGatherThirdPhotoCommentId);
                            result = Output.Success;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the read endpoints, errors here are reported to the caller with the
                // exception message.
                result = Output.Exception + ":" + ex.Message;
            }

            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
