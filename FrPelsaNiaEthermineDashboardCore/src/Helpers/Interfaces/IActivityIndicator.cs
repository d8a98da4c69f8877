/*
 * Lets shared code show progress, results and dialogs without reaching platform views.
 */
using System.Threading.Tasks;

namespace Fr.PelsaNia.EthermineDashboard.Core.Helpers.Interfaces
{
    /// <summary>
    /// The platform's busy indicator, messages and dialogs.
    /// </summary>
    public interface IActivityIndicator
    {
        void ShowActivity(string message = null, int graceTimeMs = 0);
        void Hide();
        bool Visible();
        void ShowSuccess(object view, string message, int delayMs = 1000);
        void ShowError(object view, string message, int delayMs = 1000);
        /// <summary>
        /// Completes when the dialog closes, with a bool answer.
        /// </summary>
        Task<bool> ShowMessage(string title, string message, string okText, string cancelText);
    }
}
