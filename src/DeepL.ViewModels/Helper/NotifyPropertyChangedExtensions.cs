/*
 * Turns PropertyChanged events into an observable of the changed property names, filtered to the
 * names given.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;

namespace DeepL.ViewModels.Helper
{
  public static class NotifyPropertyChangedExtensions
  {
    /// <summary>
    /// The handler is attached per subscription and removed when the subscription is disposed. With
    /// no names given nothing passes, and a null or empty PropertyName passes only if that exact
    /// value is listed.
    /// </summary>
    public static IObservable<string> ObserveProperty(this INotifyPropertyChanged source, params string[] propertyNames) =>
      Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(handler => source.PropertyChanged += handler, handler => source.PropertyChanged -= handler)
        .Select(change => change.EventArgs.PropertyName)
        .Where(propertyName => propertyNames.Contains(propertyName));
  }
}
