/*
 * The three tabs of the main window.
 */
namespace DeepL.ViewModels.MainWindow
{
  public enum MainWindowTab
  {
    Translator,
    DocumentTranslator,
    SavedTranslations
  }
}
