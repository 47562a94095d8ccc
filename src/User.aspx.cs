/*
 * Answers a lookup by user name and password with one UserCurrentInfo, returned as JSON or XML.
 * The object holds the profile, the current avatar, contact details, relationship counts and the
 * number of gathered photos. Both request values are HTML-encoded before use, so the lookup
 * receives the encoded form. When either value is blank or no user matches, the reply body is
 * empty. Avatar and contact data come from cached lookups, while relationships and gathered photos
 * are queried on every request.
 */
using System;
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
    public class User : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string returnValue = string.Empty;
            string userName = System.Web.HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request[Parameter.UserName]);
            string password = System.Web.HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request[Parameter.Password]);
            string output = System.Web.HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request[Parameter.Output]);

            if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(password))
            {
                ObvaVik.BLL.H_User bll = new ObvaVik.BLL.H_User();
                var model = bll.GetModel(userName, password);
                if (model != null)
                {
                    UserCurrentInfo userInfo = new UserCurrentInfo();
                    userInfo.Birthday = model.Birthday;
                    userInfo.Sex = model.Sex;
                    userInfo.Signature = model.Signature;
                    ObvaVik.BLL.H_UserAvatar bllAvatar = new ObvaVik.BLL.H_UserAvatar();
                    // Avatar and contact data are optional; when either lookup returns null, those
                    // fields keep their defaults.
                    var userAvatar = bllAvatar.GetModelByCache(userName);
                    if (userAvatar != null)
                    {
                        userInfo.Avatar = userAvatar.Avatar;
                        userInfo.AvatarLarge = userAvatar.AvatarLarge;
                        userInfo.AvatarThumb = userAvatar.AvatarThumb;
                        userInfo.CreatedTime = userAvatar.CreatedTime;
                        userInfo.ViewCount = userAvatar.ViewCount;
                    }
                    ObvaVik.BLL.H_UserContact bllUserContact = new ObvaVik.BLL.H_UserContact();
                    var userContact = bllUserContact.GetModelByCache(userName);
                    if (userContact != null)
                    {
                        userInfo.City = userContact.City;
                        userInfo.District = userContact.District;
                        userInfo.Email = userContact.Email;
                        userInfo.HomeAddress = userContact.HomeAddress;
                        userInfo.Phone1 = userContact.Phone1;
                        userInfo.Phone2 = userContact.Phone2;
                        userInfo.Province = userContact.Province;
                        userInfo.QQ = userContact.QQ;
                        userInfo.Website = userContact.Website;
                        userInfo.WeiBo = userContact.WeiBo;
                        userInfo.WeiXin = userContact.WeiXin;
                    }
                    ObvaVik.BLL.H_UserRelationship bllRelationship = new ObvaVik.BLL.H_UserRelationship();
                    // The filter is a raw SQL fragment. Doubling each single quote keeps a name
                    // such as O'Neil inside the string literal as O''Neil.
                    var relationship = bllRelationship.GetModelList(string.Format(" UserName = '{0}' ", userName.Replace("'", "''")));
                    if (relationship != null && relationship.Count > 0)
                    {
                        // Each row adds one to a counter chosen by its RelationShip code: 0 is
                        // follow, 1 is fan, 2 is blacklist, and other codes are skipped. For
                        // example, rows with codes 0, 0, 1 and 2 give FollowList 2, FanList 1 and
                        // BlackList 1.
                        foreach (var item in relationship)
                        {
                            if (item.RelationShip.Equals("0"))
                            {
                                userInfo.FollowList += 1;
                            }
                            else if (item.RelationShip.Equals("1"))
                            {
                                userInfo.FanList += 1;
                            }
                            else if (item.RelationShip.Equals("2"))
                            {
                                userInfo.BlackList += 1;
                            }
                        }
                    }

                    ObvaVik.BLL.H_UserGatherThirdPhoto bllGatherThirdPhoto = new ObvaVik.BLL.H_UserGatherThirdPhoto();
                    var gatherThirdPhotos = bllGatherThirdPhoto.GetModelList(string.Format(" UserName = '{0}' ", userName.Replace("'", "''")));
                    // GatherList keeps its default when the list is null or empty; otherwise it is
                    // the row count.
                    if (gatherThirdPhotos != null && gatherThirdPhotos.Count > 0)
                    {
                        userInfo.GatherList = gatherThirdPhotos.Count;
                    }

                    // Output=json in any letter case selects JSON; any other value, or none,
                    // produces XML.
                    if (!string.IsNullOrWhiteSpace(output) && output.Equals("json", StringComparison.CurrentCultureIgnoreCase))
                    {
                        returnValue = JsonConvert.SerializeObject(userInfo);
                    }
                    else
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            XmlSerializer xmlFormat = new XmlSerializer(typeof(UserCurrentInfo));
                            // A serialization failure is swallowed, so the stream holds whatever
                            // was written before it, possibly nothing, and that text is returned.
                            try
                            {
                                xmlFormat.Serialize(ms, userInfo);
                            }
                            catch
                            {
                                // ignore
                            }

                            // Rewinds the stream after writing so the reader starts at the first
                            // byte; without this, ReadToEnd would return an empty string.
                            ms.Position = 0;
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                returnValue = sr.ReadToEnd();
                            }
                        }
                    }
                }
            }

            // Clears any page markup so the body holds only the serialized data; Response.End then
            // stops further page processing.
            Response.Clear();
            Response.Write(returnValue);
            Response.End();
        }
    }
}
