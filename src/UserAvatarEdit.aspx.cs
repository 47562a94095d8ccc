/*
 * Changes a user's avatar records from a JSON avatar model plus a command, and writes one status
 * string as the response. The model must deserialize with a user name and an avatar, and a command
 * must be given; otherwise the initial failure code is returned. Upload and Update both mark
 * earlier records as not in use and then add a fresh in-use record. Delete removes a record by the
 * id in the JSON. Any exception collapses into the bare exception code with no message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using ObvaVik.BLL;

namespace ObvaVik.WebAPI
{
    /// <summary>
    /// 用户编辑（接口）：
    /// 
    /// 若要修改。需提供原始数据和其他修改数据
    /// </summary>
    [Description("被UploadAvatar.ashx取代")]
    public partial class UserAvatarEdit : System.Web.UI.Page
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
                // The JSON is read raw, not HTML-encoded, because encoding would turn its quotes
                // into entities and stop it from parsing.
                string userJsonData = HttpContext.Current.Request[Parameter.JsonData];
                string command = HttpUtility.HtmlEncode(HttpContext.Current.Request[Parameter.Command]);

                #region Post数据的转为Json类型

                if (!string.IsNullOrWhiteSpace(userJsonData))
                {
                    Model.H_UserAvatar userAvatarModel = JsonConvert.DeserializeObject<Model.H_UserAvatar>(userJsonData);

                    // Delete also needs a non-blank user name and avatar in the JSON, even though
                    // it uses only the id. An unrecognised command matches no branch below and
                    // leaves the failure code.
                    if (userAvatarModel != null && !string.IsNullOrWhiteSpace(userAvatarModel.UserName) && !string.IsNullOrWhiteSpace(userAvatarModel.Avatar) && !string.IsNullOrWhiteSpace(command))
                    {
                        H_UserAvatar h_UserAvatar = new H_UserAvatar();

                        // Upload retires every in-use record for the user through a parameterized
                        // query, then adds the posted model itself as the new in-use record.
                        if (command.Equals(CommandParameterValue.Upload, StringComparison.CurrentCultureIgnoreCase))
                        {
                            //此处选择将之前的手机记录注销掉。然后添加新纪录
                            List<Model.H_UserAvatar> modelList = h_UserAvatar.GetModelList(" UserName = @UserName and IsUse = 1 ", new { userAvatarModel.UserName });
                            if (modelList != null && modelList.Count > 0)
                            {
                                foreach (Model.H_UserAvatar model in modelList)
                                {
                                    model.IsUse = false;
                                    h_UserAvatar.Update(model);
                                }
                            }

                            // These server-set values replace whatever the client sent for IsUse,
                            // CreatedTime and ViewCount. All other posted fields go to Add
                            // unchanged.
                            userAvatarModel.IsUse = true;
                            userAvatarModel.CreatedTime = DateTime.Now;
                            userAvatarModel.ViewCount = 1;

                            h_UserAvatar.Add(userAvatarModel);

                            result = Output.Success;
                        }
                        else if (command.Equals(CommandParameterValue.Update, StringComparison.CurrentCultureIgnoreCase))
                        {
                            #region Update

                            // Update retires only the single record GetModel returns for the user,
                            // whereas Upload retires all in-use records. It then adds a new record
                            // copied from the posted avatar fields.
                            Model.H_UserAvatar modelExist = h_UserAvatar.GetModel(userAvatarModel.UserName);
                            if (modelExist != null)
                            {
                                modelExist.IsUse = false;
                                h_UserAvatar.Update(modelExist);
                            }

                            //直接添加新记录
                            h_UserAvatar.Add(new Model.H_UserAvatar()
                            {
                                Avatar = userAvatarModel.Avatar,
                                AvatarLarge = userAvatarModel.AvatarLarge,
                                AvatarThumb = userAvatarModel.AvatarThumb,
                                CreatedTime = DateTime.Now,
                                IsUse = true,
                                UserName = userAvatarModel.UserName,
                                ViewCount = 1
                            });
                            result = Output.Success;

                            #endregion
                        }
                        else if (command.Equals(CommandParameterValue.Delete, StringComparison.CurrentCultureIgnoreCase))
                        {
                            #region Delete

                            // Deletes by the Id carried in the JSON.
                            h_UserAvatar.Delete(userAvatarModel.Id);
                            result = Output.Success;

                            #endregion
                        }
                    }
                }
                #endregion
            }
            catch
            {
                // Any exception, including malformed JSON thrown by DeserializeObject, gives the
                // bare exception code with no message.
                result = Output.Exception;
            }

            Response.Clear();
            Response.Write(result);
            Response.End();
        }
    }
}
