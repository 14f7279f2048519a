/*
 * A user as the view model sees it: logged in and active.
 */
namespace DeepL.Models.Account
{
  public interface IUser
  {
    bool IsLoggedIn { get; }
    bool IsActive { get; }
  }
}
