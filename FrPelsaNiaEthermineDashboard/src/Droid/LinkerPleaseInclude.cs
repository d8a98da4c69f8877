/*
 * Each Include method reads, writes, subscribes to or constructs members of one widget, MvvmCross
 * or binding type, so that static analysis sees those members in use. MvvmCross data binding
 * reaches them through reflection, and the Xamarin linker can strip members that have no static
 * reference. The handlers' behavior is beside the point; what matters is the reference.
 */
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform.IoC;
using System;
using System.Windows.Input;

namespace Fr.PelsaNia.EthermineDashboard.Droid
{
    public class LinkerPleaseInclude
    {
        public void Include(Android.Widget.Button button)
        {
            // Appending an empty string reads and then assigns Text, which references both
            // accessors as well as the Click event.
            button.Click += (s, e) => button.Text = button.Text + "";
        }

        public void Include(Android.Widget.CheckBox checkBox)
        {
            checkBox.CheckedChange += (sender, args) => checkBox.Checked = !checkBox.Checked;
        }

        public void Include(Android.Widget.Switch @switch)
        {
            @switch.CheckedChange += (sender, args) => @switch.Checked = !@switch.Checked;
        }

        public void Include(View view)
        {
            view.Click += (s, e) => view.ContentDescription = view.ContentDescription + "";
        }

        public void Include(Android.Widget.TextView text)
        {
            text.TextChanged += (sender, args) => text.Text = text.Text + "";
            // Hint is read and assigned outside any handler, so both of its accessors are
            // referenced.
            text.Hint = text.Hint + "";
        }

        public void Include(Android.Widget.CheckedTextView text)
        {
            text.TextChanged += (sender, args) => text.Text = text.Text + "";
            text.Hint = text.Hint + "";
        }

        public void Include(Android.Widget.CompoundButton cb)
        {
            cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
        }

        public void Include(Android.Widget.SeekBar sb)
        {
            // Reading and assigning Progress keeps both accessors. The +1 value is irrelevant.
            sb.ProgressChanged += (sender, args) => sb.Progress = sb.Progress + 1;
        }

        public void Include(Android.App.Activity act)
        {
            act.Title = act.Title + "";
        }

        public void Include(System.Collections.Specialized.INotifyCollectionChanged changed)
        {
            // Formatting each NotifyCollectionChangedEventArgs property references its getter. The
            // string is discarded.
            changed.CollectionChanged += (s, e) => {var test = string.Format("{0}{1}{2}{3}{4}", e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex);};
        }

		public void Include(System.Windows.Input.ICommand command)
		{
            // This references CanExecuteChanged, CanExecute and Execute, the members a command
            // binding calls.
            command.CanExecuteChanged += (s, e) => { if (command.CanExecute(null)) { command.Execute(null); } };
        }

        public void Include(MvvmCross.Platform.IoC.MvxPropertyInjector injector)
        {
            // Calling the constructor keeps MvxPropertyInjector's parameterless constructor. The
            // assignment only overwrites the local parameter.
            injector = new MvxPropertyInjector();
        }

        public void Include(System.ComponentModel.INotifyPropertyChanged changed)
        {
            changed.PropertyChanged += (sender, e) => { var test = e.PropertyName; };
        }

        public void Include(MvvmCross.Binding.BindingContext.MvxTaskBasedBindingContext context)
        {
            // This references Dispose and the parameterless constructor of the task-based binding
            // context.
            context.Dispose();
            using (new MvxTaskBasedBindingContext())
            {
            }
        }
    }
}
