/*
 * Stores and reads a user's avatar rows through DbHelper. The avatar in use is the row with IsUse
 * = 1, and GetModelByCache keeps that row for five minutes per user name.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObvaVik.BLL
{
    /// <summary>
    /// 用户头像
    /// </summary>
    public class H_UserAvatar
    {
        /// <summary>
        /// 增加一条数据，返回新Id
        /// </summary>
        public int Add(Model.H_UserAvatar model)
        {
            return DbHelper.Add(model);
        }

        /// <summary>
        /// 按Id更新一条数据
        /// </summary>
        public void Update(Model.H_UserAvatar model)
        {
            DbHelper.Update(model);
        }

        /// <summary>
        /// 按Id删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            DbHelper.Delete<Model.H_UserAvatar>(id);
        }

        /// <summary>
        /// 按用户名得到使用中的头像
        /// </summary>
        public Model.H_UserAvatar GetModel(string userName)
        {
            // Only a row flagged IsUse = 1 counts. If several are flagged, the first one returned
            // is taken; if none is, the result is null.
            return DbHelper.Query<Model.H_UserAvatar>("select * from H_UserAvatar where UserName = @UserName and IsUse = 1", new { UserName = userName }).FirstOrDefault();
        }

        /// <summary>
        /// 得到一个对象实体，从缓存中
        /// </summary>
        public Model.H_UserAvatar GetModelByCache(string userName)
        {
            // Uses the cache key H_UserAvatarModel-{userName}. Update here does not clear that
            // key, so a newly used avatar can take up to five minutes to show through this method.
            return DbHelper.GetByCache(userName, () => GetModel(userName));
        }

        /// <summary>
        /// 获得数据列表；strWhere中的@参数取自values
        /// </summary>
        public List<Model.H_UserAvatar> GetModelList(string strWhere, object values = null)
        {
            return DbHelper.GetModelList<Model.H_UserAvatar>(strWhere, values);
        }
    }
}
