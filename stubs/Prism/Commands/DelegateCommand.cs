// Stand-in for Prism 4's Microsoft.Practices.Prism.Commands.DelegateCommand: a command that runs
// the method it was made with.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action m_executeMethod;

        public DelegateCommand(Action executeMethod)
        {
            m_executeMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged;

        bool ICommand.CanExecute(object parameter)
        {
            return true;
        }

        void ICommand.Execute(object parameter)
        {
            m_executeMethod();
        }
    }
}
