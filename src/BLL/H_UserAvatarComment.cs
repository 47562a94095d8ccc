/*
 * Handles comments on a user's avatar: adding one, deleting one by Id and listing those that match
 * a where clause, each by passing its argument straight to DbHelper and returning what it gives
 * back.
 */
using System.Collections.Generic;

namespace ObvaVik.BLL
{
    /// <summary>
    /// 用户头像回复
    /// </summary>
    public class H_UserAvatarComment
    {
        /// <summary>
        /// 增加一条数据，返回新Id
        /// </summary>
        public int Add(Model.H_UserAvatarComment model)
        {
            return DbHelper.Add(model);
        }

        /// <summary>
        /// 按Id删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            DbHelper.Delete<Model.H_UserAvatarComment>(id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model.H_UserAvatarComment> GetModelList(string strWhere)
        {
            // strWhere goes to DbHelper as given, so the caller writes the whole condition text.
            return DbHelper.GetModelList<Model.H_UserAvatarComment>(strWhere);
        }
    }
}
