/*
 * Adds a user relationship row and lists the rows that match a where clause, both by handing the
 * call to DbHelper; this class has no update or delete.
 */
using System.Collections.Generic;

namespace ObvaVik.BLL
{
    /// <summary>
    /// 用户关系
    /// </summary>
    public class H_UserRelationship
    {
        /// <summary>
        /// 增加一条数据，返回新Id
        /// </summary>
        public int Add(Model.H_UserRelationship model)
        {
            return DbHelper.Add(model);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model.H_UserRelationship> GetModelList(string strWhere)
        {
            return DbHelper.GetModelList<Model.H_UserRelationship>(strWhere);
        }
    }
}
