/*
 * View-model with only the base class's behaviour.
 */
using CoreLib.ViewModels;

namespace InternetTime.UI.ViewModel
{
    internal class SettingsViewModel : ViewModelBase
    {
        public SettingsViewModel()
        {
        }
    }
}
