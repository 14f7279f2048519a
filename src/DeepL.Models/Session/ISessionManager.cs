/*
 * A signal of user activity; SignalActivity sends one, per the tests.
 */
namespace DeepL.Models.Session
{
  public interface ISessionManager
  {
    void Signal();
  }
}
