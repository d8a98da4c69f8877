namespace Fr.PelsaNia.EthermineDashboard.Core.Helpers
{
    using System;
    using System.Globalization;
    using System.Linq;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Platform;

    /// <summary>
    /// Creates view models through the IoC container, calls their Init with the navigation
    /// parameters matched by name, then Start.
    /// </summary>
    public class MyViewModelLocator : IMvxViewModelLocator
    {
        public IMvxViewModel Load(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(viewModelType);

            var init = viewModelType.GetMethod("Init");
            if (init != null)
            {
                // A parameter missing from the navigation takes its default value.
                var arguments = init.GetParameters().Select(p =>
                    parameterValues != null && parameterValues.Data.TryGetValue(p.Name, out var text)
                        ? ConvertParameter(text, p.ParameterType)
                        : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
                init.Invoke(viewModel, arguments);
            }

            viewModel.Start();
            return viewModel;
        }

        private static object ConvertParameter(string text, Type type)
        {
            if (text == null || type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
