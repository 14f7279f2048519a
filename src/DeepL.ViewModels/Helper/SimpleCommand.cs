/*
 * An ICommand that runs its action on every Execute, ignoring the parameter; CanExecute is always
 * true and CanExecuteChanged handlers are discarded.
 */
using System;
using System.Windows.Input;

namespace DeepL.ViewModels.Helper
{
  public class SimpleCommand : ICommand
  {
    private readonly Action action;

    public SimpleCommand(Action action)
    {
      this.action = action;
    }

    public event EventHandler CanExecuteChanged { add { } remove { } }

    public bool CanExecute(object parameter) => true;

    public void Execute(object parameter) => action();
  }
}
