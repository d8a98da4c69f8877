/*
 * Bindable view model for a section header holding a title, RhsText and a Hidden flag, each set
 * through SetProperty so bindings are notified on change.
 */
namespace Fr.PelsaNia.EthermineDashboard.Core.ViewModels.Shared.SubViewModels
{
    public class HeaderViewModel : BaseViewModel
    {
        private string _headerTitle;

        private string _rhsText;

        private bool _hidden;

        /// <summary>
        /// Both strings start empty rather than null; Hidden stays false.
        /// </summary>
        public HeaderViewModel()
        {
            HeaderTitle = "";
            RhsText = "";
        }

        /// <summary>
        /// Writing new HeaderViewModel() picks the parameterless constructor, not this one, because
        /// C# prefers the overload needing no default arguments. Both give the same starting
        /// values.
        /// </summary>
        public HeaderViewModel(string title = "", string rhsText = "", bool hidden = false)
        {
            HeaderTitle = title;
            RhsText = rhsText;
            Hidden = hidden;
        }

        public string HeaderTitle
        {
            get
            {
                return _headerTitle;
            }
            set
            {
                SetProperty(ref _headerTitle, value, () => HeaderTitle);
            }
        }

        public string RhsText
        {
            get
            {
                return _rhsText;
            }

            set
            {
                SetProperty(ref _rhsText, value, () => RhsText);
            }
        }

        public bool Hidden
        {
            get
            {
                return _hidden;
            }

            set
            {
                SetProperty(ref _hidden, value, () => Hidden);
            }
        }
    }
}
