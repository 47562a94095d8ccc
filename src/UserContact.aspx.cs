/*
 * Returns the contact record for one user name as JSON or XML text that makes up the whole
 * response body. A blank user name or no record gives an empty body. An output value of json, in
 * any case, selects Newtonsoft.Json; any other value gives XML from XmlSerializer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// UserContact（接口）
    /// </summary>
    public partial class UserContact : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            string result = string.Empty;
            string userName = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.UserName]);

            // Only the user name is HTML-encoded. The output switch is compared raw, and json
            // matches the same either way.
            string output = HttpContext.Current.Request[Parameter.Output];

            //必须输入了用户名
            if (!string.IsNullOrWhiteSpace(userName))
            {
                ObvaVik.BLL.H_UserContact bll = new ObvaVik.BLL.H_UserContact();
                ObvaVik.Model.H_UserContact model = bll.GetModel(userName);
                // With no record found, no serializer runs and the body stays empty.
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
                            System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(ObvaVik.Model.H_UserContact));
                            try
                            {
                                // Serialization errors are swallowed, and whatever the stream then
                                // holds is returned.
                                xml.Serialize(ms, model);
                            }
                            catch
                            {
                            }

                            // Rewinding is needed so ReadToEnd reads the XML just written instead
                            // of nothing.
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
