/*
 * Reads a stored version number and sets a new one, returning a DatabaseVersion.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces
{
    public interface IDatabaseVersionService
    {
        int GetVersion();
        DatabaseVersion SetVersion(int newVersion);
    }
}
