/*
 * Key-value settings store with string and generic typed overloads; Clear takes its keys as a
 * params list.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces
{
    public interface ISettingService
    {
        void Add(string key, string value);
        string Get(string key);
        void Add<T>(string key, T value);
        T Get<T>(string key);
        void Clear(params string[] settings);
    }
}
