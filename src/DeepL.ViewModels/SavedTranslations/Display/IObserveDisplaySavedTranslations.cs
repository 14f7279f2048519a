/*
 * Stream of requests to show or hide saved translations.
 */
using System;

namespace DeepL.ViewModels.SavedTranslations.Display
{
  public interface IObserveDisplaySavedTranslations
  {
    IObservable<SavedTranslationsDisplayMode> ObserveDisplaySavedTranslationRequests { get; }
  }
}
