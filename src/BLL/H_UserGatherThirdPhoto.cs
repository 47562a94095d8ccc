/*
 * Adds, updates, deletes and reads H_UserGatherThirdPhoto rows by Id. Each call passes straight to
 * DbHelper, with Model.H_UserGatherThirdPhoto serving as both table and row type.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObvaVik.BLL
{
    /// <summary>
    /// 用户收藏图片
    /// </summary>
    public class H_UserGatherThirdPhoto
    {
        /// <summary>
        /// 增加一条数据，返回新Id
        /// </summary>
        public int Add(Model.H_UserGatherThirdPhoto model)
        {
            return DbHelper.Add(model);
        }

        /// <summary>
        /// 按Id更新一条数据
        /// </summary>
        public void Update(Model.H_UserGatherThirdPhoto model)
        {
            // Writes every non-Id column, so the model must carry all current values, not only the
            // changed ones.
            DbHelper.Update(model);
        }

        /// <summary>
        /// 按Id删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            DbHelper.Delete<Model.H_UserGatherThirdPhoto>(id);
        }

        /// <summary>
        /// 按Id得到一个对象实体
        /// </summary>
        public Model.H_UserGatherThirdPhoto GetModel(int id)
        {
            // FirstOrDefault gives null when no row has this Id.
            return DbHelper.Query<Model.H_UserGatherThirdPhoto>("select * from H_UserGatherThirdPhoto where Id = @Id", new { Id = id }).FirstOrDefault();
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model.H_UserGatherThirdPhoto> GetModelList(string strWhere)
        {
            // strWhere goes into the SQL as written and no parameters are passed, so any values
            // must already be inside it.
            return DbHelper.GetModelList<Model.H_UserGatherThirdPhoto>(strWhere);
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public List<Model.H_UserGatherThirdPhoto> GetModelListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            // startIndex and endIndex are row numbers from 1 under orderby: rows above startIndex,
            // up to and including endIndex, are returned.
            return DbHelper.GetModelListByPage<Model.H_UserGatherThirdPhoto>(strWhere, orderby, startIndex, endIndex);
        }
    }
}
