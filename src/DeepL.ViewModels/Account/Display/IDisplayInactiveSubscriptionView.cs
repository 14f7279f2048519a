/*
 * Shows the view telling the user their subscription is inactive.
 */
namespace DeepL.ViewModels.Account.Display
{
  public interface IDisplayInactiveSubscriptionView
  {
    void Show();
  }
}
