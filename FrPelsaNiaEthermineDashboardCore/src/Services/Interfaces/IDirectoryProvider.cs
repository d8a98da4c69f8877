/*
 * Supplies a base directory path as a string, through a method.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces
{
    public interface IDirectoryProvider
    {
        string BaseDirectory();
    }
}
