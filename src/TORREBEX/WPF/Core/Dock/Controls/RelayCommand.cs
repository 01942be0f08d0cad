using System;
using System.Windows.Input;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Command that passes its parameter, cast to T, to an action. It can always execute.
    /// </summary>
    internal class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public RelayCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute((T)parameter);
        }
    }
}
