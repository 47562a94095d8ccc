/*
 * Answers user lookups and writes with fixed, parameterised SQL through DbHelper. It checks
 * whether a user name or contact e-mail is taken, finds which user owns an e-mail, matches a name
 * and password, and adds or pages users.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVik.BLL
{
    /// <summary>
    /// 用户
    /// </summary>
    public class H_User
    {
        /// <summary>
        /// 是否存在该用户名
        /// </summary>
        public bool Exists(string userName)
        {
            // count(1) may come back as int or long depending on the provider, so Convert.ToInt32
            // normalises it before the comparison.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(1) from H_User where UserName = @UserName", new { UserName = userName })) > 0;
        }

        /// <summary>
        /// 是否有联系方式使用该Email（注册时Email存于H_UserContact）
        /// </summary>
        public bool EmailExists(string email)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(1) from H_UserContact where Email = @Email", new { Email = email })) > 0;
        }

        /// <summary>
        /// 按Email得到其联系方式所属的用户名
        /// </summary>
        public string GetUserName(string email)
        {
            // With no matching contact the scalar is null, which Convert.ToString turns into an
            // empty string. If several contacts share the e-mail, the first row returned wins.
            return Convert.ToString(DbHelper.ExecuteScalar("select UserName from H_UserContact where Email = @Email", new { Email = email }));
        }

        /// <summary>
        /// 按用户名和密码得到用户，没有时为null
        /// </summary>
        public Model.H_User GetModel(string userName, string password)
        {
            // Name and password must both match in one row; FirstOrDefault gives null when no row
            // does.
            return DbHelper.Query<Model.H_User>("select * from H_User where UserName = @UserName and Password = @Password", new { UserName = userName, Password = password }).FirstOrDefault();
        }

        /// <summary>
        /// 增加一条数据，返回新Id
        /// </summary>
        public int Add(Model.H_User model)
        {
            return DbHelper.Add(model);
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public List<Model.H_User> GetModelListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            return DbHelper.GetModelListByPage<Model.H_User>(strWhere, orderby, startIndex, endIndex);
        }
    }
}
