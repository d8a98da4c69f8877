/*
 * Gives the foreground activity as an object; the presenter casts it.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces
{
    public interface ICurrentActivity
    {
        object GetCurrentActivity();
    }
}
