/*
 * Sends a message of any type to all interested observers.
 */
namespace DeepL.Utilities.Events
{
  public interface IEventPublisher
  {
    void Publish(object message);
  }
}
