/*
 * Opens a progress view with a message and a cancel action.
 */
using System;

namespace DeepL.ViewModels.Helper
{
  public interface IDisplayProgressView
  {
    IProgressView Show(string message, Action cancel);
  }
}
