using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Fr.PelsaNia.EthermineDashboard.Core;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;
using MvvmCross.Core.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Microsoft.AspNetCore.Builder;
using PoolApi;
using SQLite.Net.Interop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fr.PelsaNia.EthermineDashboard.Tests
{
    /// <summary>
    /// Joins the core as the Android Setup does: App's registrations, an SQLite platform, a temp
    /// folder, an activity indicator; and a dispatcher that records each hint and request and
    /// loads the requested view model through App's locator.
    /// </summary>
    public class TestApp : IMvxViewDispatcher, IDirectoryProvider, ISQLitePlatform, IActivityIndicator, ICurrentActivity
    {
        private static readonly Lazy<WebApplication> ShippedApi = new Lazy<WebApplication>(() => PoolApiServer.Start(0, Path.Combine(AppContext.BaseDirectory, "pooldata.json")));

        private readonly App _app = new App();

        /// <summary>
        /// The app calls the pool API stand-in serving its shipped data, unless a test starts
        /// another.
        /// </summary>
        public TestApp()
        {
            Environment.SetEnvironmentVariable("ETHERMINE_API_URL", ShippedApi.Value.Urls.First());
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            Mvx.RegisterSingleton<ISQLitePlatform>(this);
            Mvx.RegisterSingleton<IDirectoryProvider>(this);
            Mvx.RegisterSingleton<IActivityIndicator>(this);
            Mvx.RegisterSingleton<ICurrentActivity>(this);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(this);
            _app.Initialize();
        }

        public string Folder { get; } = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// Hints and requests in the order they came.
        /// </summary>
        public List<object> Log { get; } = new List<object>();

        public List<IMvxViewModel> Loaded { get; } = new List<IMvxViewModel>();

        public List<string> Errors { get; } = new List<string>();

        public T Show<T>(object parameters = null) where T : IMvxViewModel
        {
            ShowViewModel(new MvxViewModelRequest(typeof(T), new MvxBundle(parameters.ToSimplePropertyDictionary())));
            return (T)Loaded.Last();
        }

        /// <summary>
        /// Starts the pool API stand-in on a free loopback port with the data, and points the app
        /// at it.
        /// </summary>
        public static WebApplication StartApi(string json)
        {
            var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "pooldata.json");
            File.WriteAllText(file, json);
            var api = PoolApiServer.Start(0, file);
            Environment.SetEnvironmentVariable("ETHERMINE_API_URL", api.Urls.First());
            return api;
        }

        public T Last<T>() => Loaded.OfType<T>().Last();

        public IEnumerable<Type> Requested => Log.OfType<MvxViewModelRequest>().Select(r => r.ViewModelType);

        public static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            Log.Add(request);
            Loaded.Add(_app.LoadViewModel(request, null));
            return true;
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            Log.Add(hint);
            return true;
        }

        public string BaseDirectory() => Folder;

        public object GetCurrentActivity() => this;

        public void ShowError(object view, string message, int delayMs = 1000) => Errors.Add(message);

        public void ShowActivity(string message = null, int graceTimeMs = 0) { }
        public void Hide() { }
        public bool Visible() => false;
        public void ShowSuccess(object view, string message, int delayMs = 1000) { }
        public Task<bool> ShowMessage(string title, string message, string okText, string cancelText) => Task.FromResult(true);
    }
}
