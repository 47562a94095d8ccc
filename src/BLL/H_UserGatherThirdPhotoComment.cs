/*
 * Handles comments on a collected photo: adding one, deleting one by Id and listing those that
 * match a where clause, each by passing its argument straight to DbHelper and returning its
 * result.
 */
using System.Collections.Generic;

namespace ObvaVik.BLL
{
    /// <summary>
    /// 用户收藏图片回复
    /// </summary>
    public class H_UserGatherThirdPhotoComment
    {
        /// <summary>
        /// 增加一条数据，返回新Id
        /// </summary>
        public int Add(Model.H_UserGatherThirdPhotoComment model)
        {
            return DbHelper.Add(model);
        }

        /// <summary>
        /// 按Id删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            DbHelper.Delete<Model.H_UserGatherThirdPhotoComment>(id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model.H_UserGatherThirdPhotoComment> GetModelList(string strWhere)
        {
            // strWhere goes to DbHelper as given, so the caller writes the whole condition text.
            return DbHelper.GetModelList<Model.H_UserGatherThirdPhotoComment>(strWhere);
        }
    }
}
