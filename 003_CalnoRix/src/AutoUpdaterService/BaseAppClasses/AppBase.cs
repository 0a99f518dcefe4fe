/*
 * Declares a sealed application base class. It has an empty parameterless constructor and two
 * private handlers with empty bodies: one for a settings-changing event and one for a main form's
 * closing event.
 */
#region --- Using directives ---

using System.Windows.Forms;

#endregion

namespace AutoUpdaterService.BaseAppClasses
{
    // Final class, not intended to be derived from
    sealed class AppBase
    {
        #region --- Constructors ---

        public AppBase()
        {
        }
        #endregion

        #region --- Base Class Event Handlers ---

        private void OnSettingChanging(object sender,
                System.Configuration.SettingChangingEventArgs e)
        {
        }

        private void OnMainFormClosing(object sender,
                System.ComponentModel.CancelEventArgs e)
        {
        }
        #endregion
    }
}
