/*
 * The Quicky switch and the languages used to read PDF text.
 */
using System.Collections.Generic;

namespace DeepL.Models.OptionsHandling
{
  public interface IUserPreferencesHandling
  {
    bool IsQuickyEnabled { get; set; }
    IReadOnlyList<string> ScreenCaptureLanguages { get; }
  }
}
