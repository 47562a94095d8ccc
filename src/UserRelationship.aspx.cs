/*
 * Returns a page of the users related to a given user, each paired with an avatar, as JSON or XML
 * text. Related users are those named as OtherUserName in relationship rows for the user and the
 * given relationship value. GetModelListByPage fetches a page of them, and one avatar lookup per
 * user builds a map from name to avatar. JSON writes that map as an object; XML writes it as a
 * list of avatar models carrying only a name and an avatar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using ObvaVik.BLL;
using ObvaVik.Common;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// UserRelationship（接口）
    /// </summary>
    public partial class UserRelationship : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            string userName = HttpContext.Current.Request[Parameter.UserName];

            string relationShip = HttpContext.Current.Request[Parameter.RelationShip];

            int number;
            // A missing or non-numeric page size becomes int.MaxValue, so the first page returns
            // every related user.
            if (!int.TryParse(HttpContext.Current.Request[Parameter.Number], out number)) number = int.MaxValue;

            int startIndex = 0;
            int.TryParse(HttpContext.Current.Request[Parameter.StartIndex], out startIndex);
            // Page numbers start at 1. A missing, invalid or 0 value becomes page 1.
            if (startIndex == 0)
                startIndex = 1;

            string output = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Output]);

            string result = string.Empty;

            if (!string.IsNullOrWhiteSpace(userName))
            {
                H_User h_User = new H_User();
                H_UserAvatar h_UserAvatar = new H_UserAvatar();
                // Single quotes in both values are doubled before going into the quoted literals,
                // so a'b becomes a''b. A missing relationship becomes an empty string.
                string wc = string.Format(" UserName in (select OtherUserName from dbo.H_UserRelationship with (nolock) where UserName = '{0}' and RelationShip = '{1}' ) ", userName.Replace("'", "''"), (relationShip ?? string.Empty).Replace("'", "''"));

                // Requests rows from (page-1)*size to page*size. For example, page 2 with size 20
                // gives 20 to 40.
                List<ObvaVik.Model.H_User> userList = h_User.GetModelListByPage(wc, "Id", (startIndex - 1) * number, startIndex * number);

                Dictionary<string, string> userDic = new Dictionary<string, string>();

                if (userList != null && userList.Count > 0)
                {
                    foreach (Model.H_User model in userList)
                    {
                        // One avatar query runs for each user on the page, so a page of N users
                        // costs N extra lookups.
                        Model.H_UserAvatar h_UserAvatarModel = h_UserAvatar.GetModel(model.UserName);
                        // A duplicate user name keeps its first entry. A user with no avatar maps
                        // to an empty string.
                        if (!userDic.ContainsKey(model.UserName))
                        {
                            userDic.Add(model.UserName, h_UserAvatarModel == null ? string.Empty : h_UserAvatarModel.Avatar);
                        }
                    }
                }

                // An empty map leaves the body empty, not an empty object.
                if (userDic.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(output) && output.Equals("json", StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = Newtonsoft.Json.JsonConvert.SerializeObject(userDic);
                    }
                    else
                    {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                        {
                            // XML reuses the avatar model as a carrier, filling only UserName and
                            // Avatar, because XmlSerializer cannot serialize a Dictionary.
                            XmlSerializer xml = new XmlSerializer(typeof(List<Model.H_UserAvatar>));
                            try
                            {
                                xml.Serialize(ms, userDic.Select(d => new Model.H_UserAvatar() { UserName = d.Key, Avatar = d.Value }).ToList());
                            }
                            catch
                            {
                                // ignored
                            }

                            // Rewinds so ReadToEnd reads back the XML just written.
                            ms.Position = 0;

                            using (System.IO.StreamReader sr = new System.IO.StreamReader(ms))
                            {
                                result = sr.ReadToEnd();
                            }
                        }
                    }
                }
            }

            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
