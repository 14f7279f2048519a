/*
 * Empty interface; MainWindowViewModel takes one in its constructor.
 */
namespace DeepL.ViewModels.Notifications
{
  public interface INotificationsViewModel
  {
  }
}
