/*
 * Answers a login request with one plain status string. It reads a user name or email and a
 * password, turns an email into its user name through the user business class, and checks in turn
 * that the user exists, that the credentials match and that the account is effective. Whichever
 * branch it takes, the response buffer is cleared, only the status string is written, and the
 * response is ended. An exception becomes the exception code followed by its message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObvaVik.BLL;
using ObvaVik.Common;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// 登录（接口）：实现登录功能
    /// </summary>
    public partial class Login : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Starts as the failure code, which is what the caller gets when either field is
            // blank.
            string result = Output.Fail;

            try
            {
                // Both values are HTML-encoded, so a password containing characters such as < or &
                // reaches GetModel in encoded form. This matches how Register encodes before it
                // stores.
                string userName = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.UserName]);
                string password = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Password]);

                //必须输入用户名和密码
                if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(password))
                {
                    H_User h_User = new H_User();

                    // An email-shaped name is first checked against stored emails, so an unknown
                    // email gives the same not-exist code as an unknown user name.
                    if (PageValidate.IsEmail(userName) && !h_User.EmailExists(userName))
                    {
                        //email不存在
                        result = Output.UserNameNotExist;
                    }
                    else
                    {
                        if (PageValidate.IsEmail(userName))
                        {
                            // Swaps the email for its user name so the existence and credential
                            // checks below work only on user names.
                            userName = h_User.GetUserName(userName);
                        }

                        if (!h_User.Exists(userName))
                        {
                            //用户名不存在
                            result = Output.UserNameNotExist;
                        }
                        else
                        {
                            // A null model here means the user exists but the name and password
                            // pair did not match.
                            Model.H_User model = h_User.GetModel(userName, password);
                            if (model == null)
                            {
                                result = Output.PasswordInvalid;
                            }
                            else
                            {
                                // A matching account that is not effective returns the plain
                                // failure code, not the password error.
                                if (model.IsEffective)
                                {
                                    result = Output.Success;
                                }
                                else
                                {
                                    result = Output.Fail;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = Output.Exception + ":" + ex.Message;
            }

            // Clear drops any page output buffered so far, so the body is just the status string.
            // End stops the page from rendering anything after it.
            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
