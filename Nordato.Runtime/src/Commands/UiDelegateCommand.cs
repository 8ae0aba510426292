namespace Nordato.Runtime.Commands
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command with a caption for the UI that hands Execute and CanExecute to the given delegates.
    /// </summary>
    public class UiDelegateCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public UiDelegateCommand(string caption, Action<object> execute, Func<object, bool> canExecute)
        {
            this.Caption = caption;
            this.execute = execute;
            // Neither delegate is checked. A null canExecute makes CanExecute throw.
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Nothing raises this automatically. Callers must invoke RaiseCanExecuteChanged so bound
        /// controls re-query CanExecute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public string Caption { get; private set; }

        public bool CanExecute(object parameter)
        {
            return this.canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            this.execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
