/*
 * Adapts two delegates to WPF's ICommand: Execute and CanExecute pass the parameter straight to
 * them. Handlers of CanExecuteChanged are hooked to CommandManager.RequerySuggested, so WPF asks
 * CanExecute again each time it requeries commands.
 */
using System;
using System.Windows.Input;

namespace TORREBEX.WPF.Core.Dock.Commands
{
    /// <summary>
    /// Command that runs the given delegates; CanExecute is re-queried with the CommandManager.
    /// </summary>
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // Whether the command is enabled depends only on the predicate. Nothing here caches
            // the result.
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
