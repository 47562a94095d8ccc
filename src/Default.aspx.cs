using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// 接口首页
    /// </summary>
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The root page renders nothing itself; every request is sent on to the API document
            // page.
            Response.Redirect("~/Doc/api.htm");
        }
    }
}
