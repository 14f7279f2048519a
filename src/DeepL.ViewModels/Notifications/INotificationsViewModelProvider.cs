/*
 * Gives access to the notifications view model.
 */
namespace DeepL.ViewModels.Notifications
{
  public interface INotificationsViewModelProvider
  {
    INotificationsViewModel NotificationsViewModel { get; }
  }
}
