/*
 * Gives the current user, a stream of user changes, and a start-up call.
 */
using System;

namespace DeepL.Models.Account
{
  public interface ILoginFacade
  {
    IUser CurrentUser { get; }
    IObservable<IUser> ObserveUserChanges { get; }
    void Initialize();
  }
}
