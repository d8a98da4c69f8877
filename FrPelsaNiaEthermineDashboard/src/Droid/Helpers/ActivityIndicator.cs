/*
 * Shows an AndHUD progress overlay only after a grace delay, so short operations finish without
 * flashing it. Three one-shot timers chain together. The grace timer shows the HUD, and 5 s later
 * the slow timer changes the text to "Please wait" if the HUD is still up. Then the long timer
 * hides it after another 2 s. Hide stops whatever timers exist, decrements a busy counter and
 * dismisses the HUD. Success, error and confirmation messages are posted to the main thread, so
 * they can be called from any thread.
 */
using System;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Plugin.CurrentActivity;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Fr.PelsaNia.EthermineDashboard.Droid.Helpers {
    class ActivityIndicator : IActivityIndicator {
        private System.Timers.Timer _graceTimer;
        private System.Timers.Timer _slowTimer;
        private System.Timers.Timer _longTimer;
        private int _busyCounter = 0;

        public void ShowActivity(string message = null, int graceTimeMs = 0) {
            MvxTrace.TaggedTrace("ActivityIndicator", "Start Show");
            // The counter goes up once per ShowActivity call and down once per Hide, with atomic
            // updates because both can run on timer threads.
            System.Threading.Interlocked.Increment(ref _busyCounter);
            Mvx.Trace("Busy Counter+: " + _busyCounter);
            // The grace period allows the spinner to wait a few milliseconds in case the process 
            // completes without the spinner having to show.
            if (graceTimeMs == 0) {
                // System.Timers.Timer rejects an interval of 0, so "no grace" becomes a 1 ms
                // delay.
                graceTimeMs = 1;
            }

            // Each call stops and replaces the stored grace timer, so Hide stops the only one left.
            _graceTimer?.Stop();
            _graceTimer = new System.Timers.Timer(graceTimeMs) {AutoReset = false};
            // Elapsed fires on a thread-pool thread. For example, with a 300 ms grace, the HUD
            // appears at 300 ms. The text becomes "Please wait" at 5300 ms if it is still visible,
            // and Hide runs at 7300 ms.
            _graceTimer.Elapsed += (sender, e) => {
                var activity = CrossCurrentActivity.Current.Activity;
                AndHUD.Shared.Show(activity, message, -1, MaskType.Clear);

                _slowTimer = new System.Timers.Timer(5000) {AutoReset = false};
                _slowTimer.Elapsed += (slowsender, slowe) => {
                    if (Visible()) {
                        AndHUD.Shared.Show(activity, "Please wait", -1, MaskType.Clear);
                        _longTimer = new System.Timers.Timer(2000) {AutoReset = false};
                        _longTimer.Elapsed += (o, args) => {
                            Hide();
                        };
                        _longTimer.Start();
                    }
                };
                _slowTimer.Start();
            };
            _graceTimer.Start();
        }

        /// <summary>
        /// Timers are stopped and cleared only when a grace timer is stored; the slow and long
        /// timers are checked inside that branch. The HUD is dismissed on every call, whatever the
        /// counter holds.
        /// </summary>
        public void Hide() {
            if (_graceTimer != null) {
                MvxTrace.TaggedTrace("ActivityIndicator", "Stop Timer");
                _graceTimer.Stop();
                _graceTimer = null;

                if (_slowTimer != null) {
                    _slowTimer.Stop();
                    _slowTimer = null;
                }

                if (_longTimer != null) {
                    _longTimer.Stop();
                    _longTimer = null;
                }
            }

            System.Threading.Interlocked.Decrement(ref _busyCounter);
            Mvx.Trace("Busy Counter-: " + _busyCounter);
            // More hides than shows are clamped: a Hide at 0 leaves -1, which is reset to 0.
            if (_busyCounter < 0) {
                Mvx.Trace("Busy Counter Mismatch");
                _busyCounter = 0; // correct it.
            }
            AndHUD.Shared.Dismiss(null);
        }

        /// <summary>
        /// False when AndHUD has no dialog; otherwise it reports whether that dialog is showing.
        /// </summary>
        public bool Visible() {
            if (AndHUD.Shared.CurrentDialog == null) {
                return false;
            }

            return AndHUD.Shared.CurrentDialog.IsShowing;
        }

        /// <summary>
        /// Posts a long toast with the message to the main looper, using the current activity's
        /// application context.
        /// </summary>
        public void ShowSuccess(object view, string message, int delayMs = 1000) {
            Mvx.Trace("ShowSuccess : " + message);
            Handler mainHandler = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() => {
                Toast.MakeText(CrossCurrentActivity.Current.Activity.Application.ApplicationContext, message, ToastLength.Long).Show();
            });
            mainHandler.Post(myRunnable);
        }

        public void ShowError(object view, string message, int delayMs = 1000) {
            Mvx.Trace("ShowError : " + message);
            Handler mainHandler = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() => {
                Toast.MakeText(CrossCurrentActivity.Current.Activity.Application.ApplicationContext, message, ToastLength.Long).Show();
            });
            mainHandler.Post(myRunnable);
        }

        /// <summary>
        /// Returns at once; the task stays pending until the user answers the dialog. The dialog
        /// itself is shown through RunOnUiThread on the current activity.
        /// </summary>
        public Task<bool> ShowMessage(string title, string message, string okText, string cancelText) {
            var tcs = new TaskCompletionSource<bool>();
            var activity = CrossCurrentActivity.Current.Activity;
            var builder = new AlertDialog.Builder(CrossCurrentActivity.Current.Activity);
            builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
            builder.SetTitle(title);
            builder.SetMessage(message);
            // The task finishes when the user taps OK (true) or Cancel (false), or cancels the
            // dialog with the back key or a tap outside it (false).
            builder.SetPositiveButton(okText, (sender, args) => tcs.SetResult(true));
            builder.SetNegativeButton(cancelText, (sender, args) => tcs.SetResult(false));
            
            activity.RunOnUiThread(() => {
                builder.Show().CancelEvent += (sender, args) => tcs.SetResult(false);
            });
            return tcs.Task;
        }
    }
}
