/*
 * Base command that ties CanExecuteChanged to the WPF CommandManager, so bound controls requery
 * CanExecute on its global signals. Execution is left to OnExecute.
 */
using System;
using System.Windows.Input;

namespace CoreLib.ViewModels
{
    public abstract class CommandBase : ICommand
    {
        #region ICommand Members

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Rechecks CanExecute and silently skips OnExecute when it is false, so direct calls also
        /// honour the rule.
        /// </summary>
        public void Execute(object parameter)
        {
            if (!CanExecute(parameter)) return;
            OnExecute(parameter);
        }

        public void OnCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        protected abstract void OnExecute(object parameter);
    }
}
