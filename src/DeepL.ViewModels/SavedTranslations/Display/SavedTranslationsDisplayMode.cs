/*
 * Whether saved translations should be shown or hidden.
 */
namespace DeepL.ViewModels.SavedTranslations.Display
{
  public enum SavedTranslationsDisplayMode
  {
    Show,
    Hide
  }
}
