/*
 * Exposes a SQLite.Net connection through a get-only property.
 */
using SQLite.Net;

namespace Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces
{
    public interface ISqlService
    {
        SQLiteConnection Connection { get; }
    }
}
