// Stand-in for SQL Server, where none can be had: a DbProviderFactory that hands every command to SQLite
// (Microsoft.Data.Sqlite), first turning the T-SQL that ObvaVik sends into SQLite's. On a database with
// no tables yet it first runs ObvaVik.sql from the database's folder, as a DBA runs it on a new database.
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// The factory that Web.config registers under system.data/DbProviderFactories.
    /// </summary>
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();

        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }
    }

    /// <summary>
    /// A SQLite connection that creates the tables on first use and gives T-SQL commands.
    /// </summary>
    public class StandInConnection : SqliteConnection
    {
        private static readonly object CreateLock = new object();

        private static bool checkedTables;

        public override void Open()
        {
            base.Open();
            lock (CreateLock)
            {
                if (!checkedTables)
                {
                    SqliteCommand command = CreateCommand();
                    command.CommandText = "select count(*) from sqlite_master where type = 'table'";
                    if ((long)command.ExecuteScalar() == 0)
                    {
                        command.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(DataSource), "ObvaVik.sql"));
                        command.ExecuteNonQuery();
                    }
                    checkedTables = true;
                }
            }
        }

        public override SqliteCommand CreateCommand()
        {
            return new TSqlCommand { Connection = this };
        }
    }

    /// <summary>
    /// A SQLite command whose CommandText is turned from T-SQL into SQLite's.
    /// </summary>
    public class TSqlCommand : SqliteCommand
    {
        public override string CommandText
        {
            get
            {
                return base.CommandText;
            }
            set
            {
                value = Regex.Replace(value, @"with\s*\(\s*nolock\s*\)|\bdbo\.", string.Empty, RegexOptions.IgnoreCase);
                value = Regex.Replace(value, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", "INTEGER", RegexOptions.IgnoreCase);
                base.CommandText = value.Replace("@@IDENTITY", "last_insert_rowid()");
            }
        }
    }
}
