/*
 * Which view was opened: text, documents or saved translations.
 */
namespace DeepL.Models.Statistics.Domain
{
  public enum ViewOpenedKind
  {
    Text,
    Documents,
    SavedTranslations
  }
}
