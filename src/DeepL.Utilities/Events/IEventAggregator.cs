/*
 * Publishing plus typed observation of messages of type T.
 */
using System;

namespace DeepL.Utilities.Events
{
  public interface IEventAggregator : IEventPublisher
  {
    IObservable<T> Observe<T>();
  }
}
