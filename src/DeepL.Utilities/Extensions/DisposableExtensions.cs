/*
 * Adds a disposable to a CompositeDisposable, so it is disposed when the composite is disposed.
 */
using System;
using System.Reactive.Disposables;

namespace DeepL.Utilities.Extensions
{
  public static class DisposableExtensions
  {
    public static void DisposeLaterBy(this IDisposable disposable, CompositeDisposable disposables) => disposables.Add(disposable);
  }
}
