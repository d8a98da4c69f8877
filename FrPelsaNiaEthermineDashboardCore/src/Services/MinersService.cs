/*
 * Stores Miner records in their own SQLite table, created in the constructor when the connection
 * has no mapping for it. Save chooses between insert and update by first looking the miner up by
 * id. Deletion, listing and clearing work through LINQ predicates on the table, and listing and
 * clearing only match rows whose id is positive.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite.Net;

using Fr.PelsaNia.EthermineDashboard.Core.Models.Miners;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;

namespace Fr.PelsaNia.EthermineDashboard.Core.Services
{
    public class MinersService : IMinersService
    {
        private readonly SQLiteConnection _connection;

        public MinersService(ISqlService sqlService)
        {
            _connection = sqlService.Connection;

            if (_connection.TableMappings.All(x => x.TableName != "Miner"))
            {
                _connection.CreateTable<Miner>();
            }
        }

        public void Save(Miner miner)
        {
            // An id of 0 or less is never looked up, so such a miner is inserted; a positive id
            // with no stored row is inserted as well.
            var dbMiner = (miner.Id > 0) ? GetMiner(miner.Id) : null;

            if (dbMiner == null)
            {
                _connection.Insert(miner);
            }
            else
            {
                _connection.Update(miner);
            }
        }

        public Miner GetMiner(int id)
        {
            return _connection.Table<Miner>().FirstOrDefault(x => x.Id == id);
        }

        public bool DeleteMiner(int id)
        {
            // Success is judged by a second lookup after the delete, so the method returns true
            // whenever no miner with that id remains, including when none existed before.
            _connection.Table<Miner>().Delete(miner => miner.Id == id);
            return GetMiner(id) == null;
        }

        /// <summary>
        /// Only rows with a positive id are returned, and Clear removes that same set.
        /// </summary>
        public List<Miner> GetAll()
        {
            return _connection.Table<Miner>().Where(x => x.Id > 0).ToList();
        }

        public void Clear()
        {
            _connection.Table<Miner>().Delete(x => x.Id > 0);
        }
    }
}
