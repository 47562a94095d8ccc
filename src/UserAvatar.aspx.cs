/*
 * Returns a user's avatar record, or all of them, as JSON or XML text that makes up the whole
 * response body. A blank user name or no matching data gives an empty body. The command parameter
 * chooses between one model from GetModel and the list from GetModelList. The output parameter
 * chooses the serializer: json, in any case, selects Newtonsoft.Json, and any other value, or
 * none, gives XML.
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
    /// UserAvatar（接口）
    /// </summary>
    public partial class UserAvatar : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Stays empty unless a record is found and serialized, so callers must treat an empty
            // body as no data.
            string result = string.Empty;

            string userName = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.UserName]);
            string output = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Output]);
            string command = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Command]);

            if (!string.IsNullOrWhiteSpace(userName))
            {
                H_UserAvatar h_userAvatar = new H_UserAvatar();

                // Any command other than the all value, including no command, takes the
                // single-record path.
                if (string.IsNullOrWhiteSpace(command) || !command.Equals(CommandParameterValue.All, StringComparison.CurrentCultureIgnoreCase))
                {
                    Model.H_UserAvatar model = h_userAvatar.GetModel(userName);

                    if (model != null)
                    {
                        if (!string.IsNullOrWhiteSpace(output) && output.Equals("json", StringComparison.CurrentCultureIgnoreCase))
                        {
                            result = Newtonsoft.Json.JsonConvert.SerializeObject(model);
                        }
                        else
                        {
                            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                            {
                                XmlSerializer xml = new XmlSerializer(typeof(Model.H_UserAvatar));
                                try
                                {
                                    // A serialization failure is swallowed, and whatever the
                                    // stream holds at that point is still returned.
                                    xml.Serialize(ms, model);
                                }
                                catch
                                {
                                    // ignored
                                }

                                // Rewinds after writing. Without this, ReadToEnd would start at
                                // the end and return an empty string.
                                ms.Position = 0;

                                using (System.IO.StreamReader sr = new System.IO.StreamReader(ms))
                                {
                                    result = sr.ReadToEnd();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The list path passes a where-clause on UserName to GetModelList and
                    // serializes every row it returns.
                    List<Model.H_UserAvatar> list = h_userAvatar.GetModelList(string.Format(" UserName = '{0}' ", userName));

                    // A null or empty list leaves the body empty, rather than writing an empty
                    // JSON array or XML list.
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
                                // Serializing the list type gives XML with an ArrayOfH_UserAvatar
                                // root holding one element per record.
                                XmlSerializer xml = new XmlSerializer(typeof(List<Model.H_UserAvatar>));
                                try
                                {
                                    xml.Serialize(ms, list);
                                }
                                catch
                                {
                                    // ignored
                                }

                                ms.Position = 0;

                                using (System.IO.StreamReader sr = new System.IO.StreamReader(ms))
                                {
                                    result = sr.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            }

            // Clear and End make the serialized text, or nothing, the entire response.
            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
