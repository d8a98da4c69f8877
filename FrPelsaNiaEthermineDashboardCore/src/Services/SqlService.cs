/*
 * Opens one SQLite connection to a file named data.sqlite in the provider's base directory and
 * exposes it to services such as the settings store.
 */
using System.IO;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using SQLite.Net;
using SQLite.Net.Interop;

namespace Fr.PelsaNia.EthermineDashboard.Core.Services
{
    public class SqlService : ISqlService
    {
        public SqlService(ISQLitePlatform platform, IDirectoryProvider directoryProvider)
        {
            Connection = new SQLiteConnection(platform, Path.Combine(directoryProvider.BaseDirectory(), "data.sqlite"));
        }

        /// <summary>
        /// Set only in the constructor, so every user shares this one connection.
        /// </summary>
        public SQLiteConnection Connection { get; private set; }
    }
}
