/*
 * Adds, updates or deletes a user's contact record according to the Command field, using contact
 * values read straight from the request. The reply starts as F and becomes T once an action
 * completes; an exception turns it into E: plus its message. Update builds a whole new record with
 * the given id from the request alone. Any field the client omits is therefore passed as null
 * instead of being taken from the stored row.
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
    public class UserContactEdit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string returnValue = Output.Fail;
            try
            {
                string command = System.Web.HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request[Parameter.Command]);
                // Contact values are taken raw, without the HTML encoding that Command receives.
                string userName = System.Web.HttpContext.Current.Request[Parameter.UserName];
                string email = System.Web.HttpContext.Current.Request[Parameter.Email];
                string phone1 = System.Web.HttpContext.Current.Request["Phone1"];
                string phone2 = System.Web.HttpContext.Current.Request["Phone2"];
                string weibo = System.Web.HttpContext.Current.Request["WeiBo"];
                string weixin = System.Web.HttpContext.Current.Request["WeiXin"];
                string QQ = System.Web.HttpContext.Current.Request["QQ"];
                string website = System.Web.HttpContext.Current.Request["Website"];
                string homeAddress = System.Web.HttpContext.Current.Request["HomeAddress"];
                string province = System.Web.HttpContext.Current.Request["Province"];
                string city = System.Web.HttpContext.Current.Request["City"];
                string district = System.Web.HttpContext.Current.Request["District"];

                int userContactId;
                // UserContactId parses to 0 when it is missing or not a number, and both Delete
                // and Update require it to be above 0.
                int.TryParse(System.Web.HttpContext.Current.Request["UserContactId"], out userContactId);

                if (!string.IsNullOrWhiteSpace(command))
                {
                    ObvaVik.BLL.H_UserContact bll = new ObvaVik.BLL.H_UserContact();
                    // Command is compared ignoring case. The three branches are separate ifs, but
                    // a single value can match only one of them.
                    if (!string.IsNullOrWhiteSpace(command) && command.Equals(CommandParameterValue.Add, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The added record carries no Id; only Update sets one.
                        bll.Add(new ObvaVik.Model.H_UserContact()
                           {
                               City = city,
                               District = district,
                               Email = email,
                               HomeAddress = homeAddress,
                               Phone1 = phone1,
                               Phone2 = phone2,
                               Province = province,
                               QQ = QQ,
                               UserName = userName,
                               Website = website,
                               WeiBo = weibo,
                               WeiXin = weixin
                           });
                        returnValue = Output.Success;
                    }
                    if (!string.IsNullOrWhiteSpace(command) && command.Equals(CommandParameterValue.Delete, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (userContactId > 0)
                        {
                            // Delete uses only the id; the user name in the request plays no part.
                            bll.Delete(userContactId);
                            returnValue = Output.Success;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(command) && command.Equals(CommandParameterValue.Update, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (userContactId > 0)
                        {
                            // Every field comes from this request, so a client that wants to keep
                            // a stored value must send it again.
                            bll.Update(new ObvaVik.Model.H_UserContact()
                           {
                               City = city,
                               District = district,
                               Email = email,
                               HomeAddress = homeAddress,
                               Phone1 = phone1,
                               Phone2 = phone2,
                               Province = province,
                               QQ = QQ,
                               UserName = userName,
                               Website = website,
                               WeiBo = weibo,
                               WeiXin = weixin,
                               Id = userContactId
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

            // Clears page output and ends the response, so the body holds only the status code.
            Response.Clear();
            Response.Write(returnValue);
            Response.End();
        }
    }
}
