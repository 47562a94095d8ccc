/*
 * Adds one relationship row that links a user to another user with a relationship value, all taken
 * raw from the request, and writes a status string back. All three values must be non-blank, or
 * the failure code is returned. An exception gives the exception code and its message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ObvaVik.BLL;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// 用户关系编辑（接口）：实现添加用户关系
    /// </summary>
    public partial class UserRelationshipEdit : System.Web.UI.Page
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
                string userName = HttpContext.Current.Request[Parameter.UserName];
                string otherUserName = HttpContext.Current.Request[Parameter.OtherUserName];
                string relationShip = HttpContext.Current.Request[Parameter.RelationShip];

                if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(otherUserName) && !string.IsNullOrWhiteSpace(relationShip))
                {
                    H_UserRelationship h_UserRelationship = new H_UserRelationship();
                    // No lookup runs before the insert, so whether a repeated request creates a
                    // second row depends on H_UserRelationship.Add.
                    h_UserRelationship.Add(new Model.H_UserRelationship()
                    {
                        CreatedTime = DateTime.Now,
                        OtherUserName = otherUserName,
                        RelationShip = relationShip,
                        UserName = userName
                    });

                    // Success is reported whenever Add returns without throwing.
                    result = Output.Success;
                }
            }
            catch (Exception ex)
            {
                result = Output.Exception + ":" + ex.Message;
            }

            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
