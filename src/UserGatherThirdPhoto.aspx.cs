/*
 * Lists a user's photo records one page at a time and returns them as JSON or XML text. The
 * relationship parameter picks the filter. By default it matches rows where the user is both owner
 * and third-party user. With 1 it matches self-posted rows of the users named as OtherUserName for
 * this user with relationship '1'. With 2 it matches every row the user owns. The paging
 * parameters become a row range for GetModelListByPage, and any exception leaves an empty body.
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
    /// 转播（接口）
    /// </summary>
    public partial class UserGatherThirdPhoto : System.Web.UI.Page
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

                string relationShip = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.RelationShip]);

                int number;
                // A missing or non-numeric page size becomes int.MaxValue, so the first page holds
                // everything.
                if (!int.TryParse(HttpContext.Current.Request[Parameter.Number], out number)) number = int.MaxValue;

                int startIndex = 0;
                int.TryParse(HttpContext.Current.Request[Parameter.StartIndex], out startIndex);
                // Page numbers start at 1. A missing, invalid or 0 value becomes page 1.
                if (startIndex == 0)
                    startIndex = 1;

                string output = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Output]);

                if (!string.IsNullOrWhiteSpace(userName))
                {
                    H_UserGatherThirdPhoto h_UserGatherThirdPhoto = new H_UserGatherThirdPhoto();

                    string wc = string.Format(" UserName = '{0}' and ThirdUserName = '{0}' ", userName);

                    if ("1".Equals(relationShip))
                        wc = string.Format(" UserName = ThirdUserName and UserName in (select OtherUserName from dbo.H_UserRelationship with (nolock) where UserName = '{0}' and RelationShip = '1' ) ", userName);

                    if ("2".Equals(relationShip))
                        wc = string.Format(" UserName = '{0}' ", userName);

                    // The row range runs from (page-1)*size to page*size. For example, page 3 with
                    // size 10 gives 20 and 30.
                    List<Model.H_UserGatherThirdPhoto> list = h_UserGatherThirdPhoto.GetModelListByPage(wc, "Id", (startIndex - 1) * number, startIndex * number);

                    // A null list serializes to the JSON text null, which is blanked below.
                    if (!string.IsNullOrWhiteSpace(output) && output.Equals("json", StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                    }
                    else
                    {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                        {
                            XmlSerializer xml = new XmlSerializer(typeof(List<Model.H_UserGatherThirdPhoto>));
                            try
                            {
                                xml.Serialize(ms, list);
                            }
                            catch
                            {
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
            catch
            {
                // ignored
            }

            // Clears the literal null that JsonConvert writes for a null list, so callers get an
            // empty body.
            if (result.Equals("null", StringComparison.CurrentCultureIgnoreCase))
                result = string.Empty;

            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
