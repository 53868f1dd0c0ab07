using System;
using System.Windows.Input;

namespace TALREVIK.ViewModel.Utils
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> oExecute;

        private readonly Predicate<object> oCanExecute;

        public DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// A null predicate makes the command always executable.
        /// </summary>
        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            oExecute = execute;
            oCanExecute = canExecute;
        }

        /// <summary>
        /// Handlers are passed to CommandManager.RequerySuggested, so WPF asks CanExecute again on
        /// its own triggers. CommandManager holds these handlers weakly, so the subscriber must
        /// keep its own reference.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return oCanExecute == null || oCanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            oExecute(parameter);
        }
    }
}
