/*
 * Creates an account from a user name, password and email in the request and writes one status
 * string as the whole response. All three values must be non-blank. The user name is checked for
 * uniqueness before the email, and only then is a user row added, followed by a contact row that
 * holds the email. Any exception is reported as the failure code plus the exception message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObvaVik.BLL;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// 接口实现：实现简单注册用户
    /// </summary>
    public partial class Register : System.Web.UI.Page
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
                string userName = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.UserName]);
                string password = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Password]);
                string email = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Email]);

                // If any of the three fields is blank, no lookup is made and the initial failure
                // code is returned.
                if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(password) && !string.IsNullOrWhiteSpace(email))
                {
                    H_User h_User = new H_User();

                    // The user-name check runs first, so a request whose name and email are both
                    // taken reports the user-name conflict.
                    if (h_User.Exists(userName))
                    {
                        result = Output.UserNameExist + ":用户名已存在";
                    }
                    else
                    {
                        if (h_User.EmailExists(email))
                        {
                            result = Output.EmailExist + ":Email已存在";
                        }
                        else
                        {
                            // New accounts are stored as effective, which is the flag Login needs
                            // for success. The value returned by Add decides whether the contact
                            // row is written.
                            int i = h_User.Add(new Model.H_User()
                            {
                                CreatedTime = DateTime.Now,
                                IsEffective = true,
                                Password = password,
                                UserName = userName,
                            });

                            if (i > 0)
                            {
                                // The contact row links the email to the user name, which is what
                                // Login's email lookup resolves.
                                H_UserContact h_UserContact = new H_UserContact();
                                h_UserContact.Add(new Model.H_UserContact()
                                {
                                    UserName = userName,
                                    Email = email
                                });
                            }

                            result = Output.Success;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike Login, an exception here is reported under the failure code, not the
                // exception code.
                result = Output.Fail + ":" + ex.Message;
            }

            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
