/*
 * A key and value row in the SQLite settings table, with an auto-increment Id as primary key.
 */
using SQLite.Net.Attributes;

namespace Fr.PelsaNia.EthermineDashboard.Core.Models.AppSettings
{
    public class SettingItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
