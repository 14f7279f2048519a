/*
 * Whether saved translations appear as a tab instead of a panel.
 */
namespace DeepL.ViewModels.Experiments
{
  public interface IDna3240
  {
    bool ShowSavedTranslationsAsTab { get; }
  }
}
