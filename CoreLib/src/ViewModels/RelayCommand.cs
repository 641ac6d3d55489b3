using System;

namespace CoreLib.ViewModels
{
    /// <summary>
    /// A command that runs the action it is given.
    /// </summary>
    public class RelayCommand : CommandBase
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        protected override void OnExecute(object parameter)
        {
            _execute(parameter);
        }
    }
}
