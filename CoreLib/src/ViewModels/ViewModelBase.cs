/*
 * Base view model that raises PropertyChanged by name and offers navigation hooks.
 * OnNavigatingFrom returns true unless a derived class overrides it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace CoreLib.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty name, as the check-version state passes, tells WPF bindings that every property
        /// changed.
        /// </summary>
        public void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        [Conditional("DEBUG")]
         private void CheckIfPropertyNameExists(string propertyName)
         {
             if (String.IsNullOrWhiteSpace(propertyName))
                 return;
            Type type = this.GetType();
         }

        public virtual void OnNavigatingTo()
        {
        }

        public virtual bool OnNavigatingFrom()
        {
            return true;
        }

    }
}
