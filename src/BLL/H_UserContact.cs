/*
 * Reads and writes a user's contact record through DbHelper. Add, update and delete pass the model
 * or Id straight through, while lookup is by user name rather than Id, and the cached lookup wraps
 * the plain one.
 */
using System.Linq;

namespace ObvaVik.BLL
{
    /// <summary>
    /// 用户联系方式
    /// </summary>
    public class H_UserContact
    {
        /// <summary>
        /// 增加一条数据，返回新Id
        /// </summary>
        public int Add(Model.H_UserContact model)
        {
            return DbHelper.Add(model);
        }

        /// <summary>
        /// 按Id更新一条数据
        /// </summary>
        public void Update(Model.H_UserContact model)
        {
            DbHelper.Update(model);
        }

        /// <summary>
        /// 按Id删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            DbHelper.Delete<Model.H_UserContact>(id);
        }

        /// <summary>
        /// 按用户名得到联系方式
        /// </summary>
        public Model.H_UserContact GetModel(string userName)
        {
            // The user name is bound as the @UserName parameter, and FirstOrDefault returns the
            // first matching row, or null when the user has no contact record.
            return DbHelper.Query<Model.H_UserContact>("select * from H_UserContact where UserName = @UserName", new { UserName = userName }).FirstOrDefault();
        }

        /// <summary>
        /// 得到一个对象实体，从缓存中
        /// </summary>
        public Model.H_UserContact GetModelByCache(string userName)
        {
            // Passes userName with a lambda that calls GetModel, so any read that reaches the
            // database uses the same query.
            return DbHelper.GetByCache(userName, () => GetModel(userName));
        }
    }
}
