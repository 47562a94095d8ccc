/*
 * Runs the BLL classes' database calls through one provider factory, chosen by the providerName of
 * the ObvaVik connection string. CreateCommand opens a fresh connection and binds each public
 * property of a values object as an @ parameter. ExecuteScalar and Query take ownership of that
 * connection and close it. Add, Update, Delete and the list methods build SQL from the model
 * type's name and property names before calling them. GetByCache puts a five-minute
 * HttpRuntime.Cache entry in front of any loader.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web;

namespace ObvaVik.BLL
{
    /// <summary>
    /// 数据访问：以Web.config中连接字符串ObvaVik的providerName取得DbProviderFactory，打开连接、执行SQL、读取结果。
    /// 表名即Model类名，列名即其属性名，Id为自增主键。
    /// </summary>
    internal static class DbHelper
    {
        /// <summary>
        /// Must stay declared above Factory, because static fields initialise in textual order and
        /// Factory reads Setting. A missing ObvaVik entry leaves Setting null, so the first use of
        /// DbHelper fails inside the type initialiser.
        /// </summary>
        private static readonly ConnectionStringSettings Setting = ConfigurationManager.ConnectionStrings["ObvaVik"];

        private static readonly DbProviderFactory Factory = DbProviderFactories.GetFactory(Setting.ProviderName);

        /// <summary>
        /// 打开连接并建立命令；values的每个属性作为同名的@参数
        /// </summary>
        private static DbCommand CreateCommand(string sql, object values)
        {
            // The connection is opened here but closed by the caller through command.Connection,
            // so every caller must dispose both the command and its connection.
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = Setting.ConnectionString;
            connection.Open();
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            // Every public property becomes a parameter whether or not the SQL uses it; Add, for
            // example, passes the whole model including Id. values must not be null, because
            // GetType is called on it.
            foreach (PropertyInfo property in values.GetType().GetProperties())
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@" + property.Name;
                // Null becomes DBNull.Value because ADO.NET treats a null Value as an unset
                // parameter rather than as SQL NULL.
                parameter.Value = property.GetValue(values, null) ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// 执行SQL，返回第一行第一列
        /// </summary>
        public static object ExecuteScalar(string sql, object values)
        {
            // The inner using closes the connection that CreateCommand opened before the command
            // itself is disposed. With no rows the result is null, which Update and Delete simply
            // discard.
            using (DbCommand command = CreateCommand(sql, values))
            using (command.Connection)
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行查询，将每行按列名填入T的同名属性
        /// </summary>
        public static List<T> Query<T>(string sql, object values) where T : new()
        {
            List<T> list = new List<T>();
            using (DbCommand command = CreateCommand(sql, values))
            using (command.Connection)
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    T model = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Columns are matched to properties by exact, case-sensitive name. A
                        // column with no property, such as Row from GetModelListByPage, is
                        // skipped, and a NULL value leaves the property at its default.
                        PropertyInfo property = typeof(T).GetProperty(reader.GetName(i));
                        if (property != null && !reader.IsDBNull(i))
                        {
                            // Convert.ChangeType cannot target Nullable<T>, so an int? property
                            // converts to int instead. For example, a long 5 returned for an int
                            // column becomes Int32 5.
                            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            property.SetValue(model, Convert.ChangeType(reader.GetValue(i), type, CultureInfo.InvariantCulture), null);
                        }
                    }
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// 增加一条数据，返回新Id
        /// </summary>
        public static int Add<T>(T model)
        {
            string[] columns = Columns<T>();
            // For properties Id, UserName and Avatar on H_UserAvatar this gives: insert into
            // H_UserAvatar (UserName,Avatar) values (@UserName,@Avatar); select @@IDENTITY. The
            // model needs at least one property besides Id.
            string sql = string.Format("insert into {0} ({1}) values (@{2}); select @@IDENTITY", typeof(T).Name, string.Join(",", columns), string.Join(",@", columns));
            return Convert.ToInt32(ExecuteScalar(sql, model));
        }

        /// <summary>
        /// 按Id更新一条数据
        /// </summary>
        public static void Update<T>(T model)
        {
            // Every non-Id column is written, so a property left null or default on the model
            // overwrites the stored value. The row is picked by the model's own Id parameter.
            string sql = string.Format("update {0} set {1} where Id = @Id", typeof(T).Name, string.Join(",", Columns<T>().Select(c => c + " = @" + c)));
            ExecuteScalar(sql, model);
        }

        /// <summary>
        /// 按Id删除一条数据
        /// </summary>
        public static void Delete<T>(int id)
        {
            ExecuteScalar(string.Format("delete from {0} where Id = @Id", typeof(T).Name), new { Id = id });
        }

        /// <summary>
        /// 获得数据列表；strWhere为空时取全部，其中的@参数取自values
        /// </summary>
        public static List<T> GetModelList<T>(string strWhere, object values = null) where T : new()
        {
            string sql = "select * from " + typeof(T).Name;
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                sql += " where " + strWhere;
            }
            // An empty anonymous object adds no parameters while keeping CreateCommand's GetType
            // call off null.
            return Query<T>(sql, values ?? new { });
        }

        /// <summary>
        /// 分页获取数据列表：按orderby排序编号（从1起），取编号大于startIndex且不大于endIndex的行
        /// </summary>
        public static List<T> GetModelListByPage<T>(string strWhere, string orderby, int startIndex, int endIndex) where T : new()
        {
            // Row numbers start at 1; the window excludes startIndex and includes endIndex, so
            // startIndex 10 and endIndex 20 give rows 11 to 20. orderby is prefixed with T., so it
            // must name a column of the table, optionally followed by asc or desc.
            string sql = string.Format("select * from ( select ROW_NUMBER() OVER (ORDER BY T.{0}) as Row, T.* from {1} T {2} ) TT where TT.Row > @StartIndex and TT.Row <= @EndIndex",
                orderby, typeof(T).Name, string.IsNullOrWhiteSpace(strWhere) ? string.Empty : " where " + strWhere);
            return Query<T>(sql, new { StartIndex = startIndex, EndIndex = endIndex });
        }

        /// <summary>
        /// 从HttpRuntime.Cache取得，没有时以getModel取得并缓存5分钟
        /// </summary>
        public static T GetByCache<T>(string userName, Func<T> getModel) where T : class
        {
            // The key combines type name and user name, for example H_UserAvatarModel-u1, so each
            // type and user gets its own entry.
            string cacheKey = string.Format("{0}Model-{1}", typeof(T).Name, userName);
            T model = HttpRuntime.Cache[cacheKey] as T;
            if (model == null)
            {
                model = getModel();
                // Null results are not cached, so a user with nothing stored is looked up again on
                // every call.
                if (model != null)
                {
                    // The entry expires five minutes from now; TimeSpan.Zero turns sliding expiry
                    // off. Update and Delete do not touch this entry, so their changes show
                    // through this method only after it expires.
                    HttpRuntime.Cache.Insert(cacheKey, model, null, DateTime.Now.AddMinutes(5), TimeSpan.Zero);
                }
            }
            return model;
        }

        /// <summary>
        /// Leaves out Id, the identity key. Add uses this one array for both the column list and
        /// the parameter list, so the two stay aligned whatever order reflection returns.
        /// </summary>
        private static string[] Columns<T>()
        {
            return typeof(T).GetProperties().Select(p => p.Name).Where(n => n != "Id").ToArray();
        }
    }
}
