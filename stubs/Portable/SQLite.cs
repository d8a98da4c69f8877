// Stand-in for SQLite.Net-PCL (not served here): hands every call on to sqlite-net-pcl.
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLite.Net.Interop;

namespace SQLite.Net.Interop
{
    /// <summary>
    /// The platform's SQLite; sqlite-net brings its own, so this only marks the platform.
    /// </summary>
    public interface ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }
}

namespace SQLite.Net
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(ISQLitePlatform platform, string databasePath) : base(databasePath)
        {
        }

        private readonly List<TableMapping> _tableMappings = new List<TableMapping>();

        /// <summary>
        /// The tables this connection created: sqlite-net keeps its mappings for the whole
        /// process, SQLite.Net kept them for each connection.
        /// </summary>
        public new IEnumerable<TableMapping> TableMappings => _tableMappings;

        /// <summary>
        /// sqlite-net sees only its own attributes, so the key (always Id here) is mapped through
        /// its flags, auto-incremented where the type marks it so.
        /// </summary>
        public CreateTableResult CreateTable<T>()
        {
            var autoIncrement = typeof(T).GetProperties().Any(p => p.IsDefined(typeof(Attributes.AutoIncrementAttribute), false));
            var result = CreateTable<T>(autoIncrement ? CreateFlags.ImplicitPK | CreateFlags.AutoIncPK : CreateFlags.ImplicitPK);
            _tableMappings.Add(GetMapping<T>());
            return result;
        }
    }
}
