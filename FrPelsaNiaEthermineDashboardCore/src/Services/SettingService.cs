/*
 * Stores settings as key and value rows in SQLite through the connection owned by the SQL service,
 * and stores typed values as JSON text. Add overwrites an existing key or inserts a new row. Get
 * returns an empty string for an absent key, and then the typed Get returns default(T). Clear
 * deletes rows by key.
 */
using System;
using System.Linq;
using Fr.PelsaNia.EthermineDashboard.Core.Models.AppSettings;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using Newtonsoft.Json;
using SQLite.Net;
using SQLite.Net.Interop;
using MvvmCross.Platform;
using Microsoft.AppCenter.Crashes;

namespace Fr.PelsaNia.EthermineDashboard.Core.Services
{
    public class SettingService : ISettingService
    {

        #region Public constructor

        public SettingService(ISqlService sqlService)
        {
            _connection = sqlService.Connection;
            // Creates the settings table when the service is built, so the queries below find it.
            _connection.CreateTable<SettingItem>();
        }

        #endregion

        #region ISettingService

        /// <summary>
        /// Updates the first row found for the key, or inserts a new row when there is none; Key is
        /// not unique in the schema, so only the first matching row is read or updated.
        /// </summary>
        public void Add(string key, string value)
        {
            var setting = GetSettingItem(key);
            if (setting == null)
            {
                _connection.Insert(new SettingItem() { Key = key, Value = value });
            }
            else
            {
                setting.Value = value;
                _connection.Update(setting);
            }
        }

        private SettingItem GetSettingItem(string key)
        {
            return _connection
                .Table<SettingItem>()
                .FirstOrDefault(x => x.Key == key);
        }

        /// <summary>
        /// A missing key and a stored empty value both give string.Empty.
        /// </summary>
        public string Get(string key)
        {
            var item = GetSettingItem(key);
            if (item == null)
                return string.Empty;

            return item.Value;
        }

        /// <summary>
        /// Serializes with default Json.NET settings; on failure it logs, reports to crash tracking
        /// and rethrows with the original stack.
        /// </summary>
        public void Add<T>(string key, T value)
        {
            try
            {
                var str = JsonConvert.SerializeObject(value);
                Mvx.Trace("Store Setting Json: {0}", str);
                Add(key, str);
            }
            catch (Exception ex)
            {
                Mvx.Error("Failed to serialise Setting {0} {1}", key, value);
                Crashes.TrackError(ex);
                throw;
            }
        }

        /// <summary>
        /// An absent key or an empty value returns default(T), for example 0 for int and null for
        /// reference types.
        /// </summary>
        public T Get<T>(string key)
        {
            var str = Get(key);

            if (!string.IsNullOrEmpty(str))
                return JsonConvert.DeserializeObject<T>(str);

            return default(T);
        }

        /// <summary>
        /// Deletes every row with each given key; with no arguments it deletes nothing.
        /// </summary>
        public void Clear(params string[] settings)
        {
            foreach (var setting in settings)
            {
                _connection.Table<SettingItem>().Delete(x => x.Key == setting);
            }
        }

        #endregion

        #region Private fields

        private readonly SQLiteConnection _connection;

        #endregion

    }
}
