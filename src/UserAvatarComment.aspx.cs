/*
 * Lists the comments left on a user's avatars as JSON or XML. With Command=All it includes
 * comments on every avatar the user uploaded; any other command, or none, limits them to the
 * avatar flagged IsUse = 1. A blank user name or any exception gives an empty body, because
 * returnValue starts empty and the outer catch discards errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ObvaVik.BLL;
using ObvaVik.Model;
using System.Xml.Serialization;
using System.IO;
using Newtonsoft.Json;

namespace ObvaVik.WebAPI
{
    public class UserAvatarComment : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string returnValue = string.Empty;
            try
            {
                string userName = System.Web.HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request[Parameter.UserName]);
                string output = System.Web.HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request[Parameter.Output]);
                string command = System.Web.HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request[Parameter.Command]);

                if (!string.IsNullOrWhiteSpace(userName))
                {
                    ObvaVik.BLL.H_UserAvatarComment bllAvatarComment = new ObvaVik.BLL.H_UserAvatarComment();
                    
                    string condition = string.Empty;
                    if (!string.IsNullOrWhiteSpace(command) && command.Equals(CommandParameterValue.All, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The subquery selects the user's avatar ids with nolock, which reads
                        // without waiting on locks. Single quotes in the name are doubled so it
                        // stays inside the literal.
                        condition = string.Format(" UserAvatarId in ( select Id from H_UserAvatar with (nolock) where UserName = '{0}' )  ", userName.Replace("'", "''"));
                    }
                    else
                    {
                        condition = string.Format(" UserAvatarId in ( select Id from H_UserAvatar with (nolock) where UserName = '{0}' and IsUse = 1 )  ", userName.Replace("'", "''"));
                    }
                    var avatarComments = bllAvatarComment.GetModelList(condition);

                    // json in any letter case gives JSON; anything else gives XML of a List of
                    // H_UserAvatarComment.
                    if (!string.IsNullOrWhiteSpace(output) && output.Equals("json", StringComparison.CurrentCultureIgnoreCase))
                    {
                        returnValue = JsonConvert.SerializeObject(avatarComments);
                    }
                    else
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            XmlSerializer xmlFormat = new XmlSerializer(typeof(List<ObvaVik.Model.H_UserAvatarComment>));
                            try
                            {
                                // Serialize failures are ignored, so the stream may be partly
                                // written or empty.
                                xmlFormat.Serialize(ms, avatarComments);
                            }
                            catch
                            {
                                // ignore
                            }

                            // Rewinds before reading; otherwise ReadToEnd returns nothing.
                            ms.Position = 0;
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                returnValue = sr.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Runs after both success and failure and clears page output, so only returnValue is
            // sent.
            Response.Clear();
            Response.Write(returnValue);
            Response.End();
        }
    }
}
