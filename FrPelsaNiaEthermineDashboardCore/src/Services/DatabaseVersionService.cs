/*
 * Keeps one schema version number in a single-row SQLite table, creating the table in the
 * constructor when the connection has no mapping for it yet. GetVersion and SetVersion both act on
 * the first row the table returns: GetVersion reports 0 while that row is missing, and SetVersion
 * inserts the row the first time it is called and updates it on every later call.
 */
using System.Linq;
using SQLite.Net.Attributes;
using MvvmCross.Platform;

using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;

namespace Fr.PelsaNia.EthermineDashboard.Core.Services
{
    public class DatabaseVersion
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int Version { get; set; }
    }

    public class DatabaseVersionService : IDatabaseVersionService
    {
        private readonly SQLite.Net.SQLiteConnection _connection;

        public DatabaseVersionService(ISqlService sqlService)
        {
            _connection = sqlService.Connection;

            if (_connection.TableMappings.All(x => x.TableName != "DatabaseVersion"))
            {
                _connection.CreateTable<DatabaseVersion>();
            }
        }

        public int GetVersion()
        {
            var result = _connection.Table<DatabaseVersion>().FirstOrDefault();

            // A fresh database has no row yet, so it reads as version 0.
            return result == null ? 0 : result.Version;
        }

        public DatabaseVersion SetVersion(int newVersion)
        {
            Mvx.Trace("Setting Database version to : " + newVersion);

            var result = _connection.Table<DatabaseVersion>().FirstOrDefault();

            // With no row yet, a new one is inserted, leaving Id at its default of 0; once that
            // row exists, later calls take the update branch.
            if (result == null)
            {
                Mvx.Trace("Inserting Database version to : " + newVersion);
                result = new DatabaseVersion { Version = newVersion };
                _connection.Insert(result);
            }
            else
            {
                Mvx.Trace("Updating Database version to : " + newVersion);
                result.Version = newVersion;
                _connection.Update(result);
            }

            return result;
        }
    }
}
