/*
 * Returns photo comments as JSON or XML text that makes up the whole response body. The command
 * chooses the filter. No command, or the single value, filters by one photo id; the all value
 * filters by every photo the given user owns. The resulting where-clause goes to GetModelList. An
 * empty or null result, like any exception, leaves the body empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using ObvaVik.BLL;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// 用户回复（接口）
    /// </summary>
    public partial class UserGatherThirdPhotoComment : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            string result = string.Empty;

            try
            {
                string userName = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.UserName]);
                string output = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Output]);
                string command = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Command]);

                int thirdPhotoId = 0;
                // A missing or invalid id parses to 0, which adds no filter.
                int.TryParse(HttpContext.Current.Request[Parameter.ThirdPhotoId], out thirdPhotoId);

                // Stays empty when no branch sets it: for example, the single command with id 0,
                // the all command without a user name, or any other command. GetModelList is then
                // called with an empty condition.
                string wc = string.Empty;

                #region UserGatherThirdPhotoId，查询条件

                if (string.IsNullOrWhiteSpace(command) || command.Equals(CommandParameterValue.Single, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (thirdPhotoId > 0)
                    {
                        wc = string.Format(" UserGatherThirdPhotoId = {0} ", thirdPhotoId);
                    }
                }
                #endregion
                #region UserName，查询条件

                // The two branches exclude each other: the all value fails the first test, and
                // blank or single fails this one.
                if (!string.IsNullOrWhiteSpace(command) && command.Equals(CommandParameterValue.All, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (!string.IsNullOrWhiteSpace(userName))
                    {
                        // The subquery matches comments on photos the user owns, not comments the
                        // user wrote.
                        wc = string.Format(" UserGatherThirdPhotoId in ( select Id from H_UserGatherThirdPhoto with (nolock) where UserName = '{0}' ) ", userName);
                    }
                }

                #endregion

                H_UserGatherThirdPhotoComment h_UserGatherThirdPhotoComment = new H_UserGatherThirdPhotoComment();

                List<Model.H_UserGatherThirdPhotoComment> list = h_UserGatherThirdPhotoComment.GetModelList(wc);
                // An empty or null list leaves the body empty instead of an empty JSON array or
                // XML list.
                if (list != null && list.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(output) && output.Equals("json", StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                    }
                    else
                    {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                        {
                            XmlSerializer xml = new XmlSerializer(typeof(List<Model.H_UserGatherThirdPhotoComment>));
                            try
                            {
                                xml.Serialize(ms, list);
                            }
                            catch
                            {
                                // ignored
                            }

                            // Rewinds so the XML just written can be read back.
                            ms.Position = 0;

                            using (System.IO.StreamReader sr = new System.IO.StreamReader(ms))
                            {
                                result = sr.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
