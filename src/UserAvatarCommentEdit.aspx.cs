/*
 * Adds or deletes a comment on a user avatar according to the Command field. It replies T on
 * success, F when nothing was done, and E: plus the message on an exception. Unlike the other edit
 * pages, it HTML-decodes the command instead of encoding it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObvaVik.BLL;
using ObvaVik.Model;

namespace ObvaVik.WebAPI
{
    public class UserAvatarCommentEdit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string returnValue = Output.Fail;
            try
            {
                string command = System.Web.HttpUtility.HtmlDecode(System.Web.HttpContext.Current.Request[Parameter.Command]);
                int commentId;
                // The comment id is read from the UserAvatarComment field. A missing or
                // non-numeric value parses to 0, which skips Delete and keeps the F reply.
                int.TryParse(System.Web.HttpContext.Current.Request["UserAvatarComment"], out commentId);
                int userAvatarId;
                int.TryParse(System.Web.HttpContext.Current.Request["UserAvatarId"], out userAvatarId);
                string commentUserName = System.Web.HttpContext.Current.Request["CommentUserName"];
                string commentBody = System.Web.HttpContext.Current.Request[Parameter.CommentBody];
                bool isLike;
                // IsLike and IsRecommend default to true when they are absent or not true/false.
                // Score and UserAvatarId fall back to 0 in the same way.
                if (!bool.TryParse(System.Web.HttpContext.Current.Request[Parameter.IsLike], out isLike)) isLike = true;

                bool isRecommend;
                if (!bool.TryParse(System.Web.HttpContext.Current.Request[Parameter.IsRecommend], out isRecommend)) isRecommend = true;

                int score = 0;
                int.TryParse(System.Web.HttpContext.Current.Request[Parameter.Score], out score);

                if (!string.IsNullOrWhiteSpace(command))
                {
                    ObvaVik.BLL.H_UserAvatarComment bll = new ObvaVik.BLL.H_UserAvatarComment();
                    if (command.Equals(CommandParameterValue.Add, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Stores the parsed values as given, defaults included, stamped with the
                        // current server time.
                        bll.Add(new ObvaVik.Model.H_UserAvatarComment()
                        {
                            CommentBody = commentBody,
                            CommentTime = DateTime.Now,
                            CommentUserName = commentUserName,
                            IsLike = isLike,
                            IsRecommend = isRecommend,
                            Score = score,
                            UserAvatarId = userAvatarId
                        });

                        returnValue = Output.Success;
                    }
                    // Delete requires a positive id; with 0 the reply stays F.
                    if (command.Equals(CommandParameterValue.Delete, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (commentId > 0)
                        {
                            bll.Delete(commentId);
                            returnValue = Output.Success;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the data layer replaces the reply with E: followed by the
                // exception message.
                returnValue = Output.Exception + ":" + ex.Message;
            }

            Response.Clear();
            Response.Write(returnValue);
            Response.End();
        }
    }
}
