/*
 * A message for the user, such as the PDF failure text.
 */
namespace DeepL.ViewModels.Notifications
{
  public class Notification
  {
    public Notification(string message)
    {
      Message = message;
    }

    public string Message { get; }
  }
}
