/*
 * Empty interface; MainWindowViewModel takes one as its first constructor argument.
 */
namespace DeepL.ViewModels.MainWindow
{
  public interface IMainWindowViewModelContext
  {
  }
}
