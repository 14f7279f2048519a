/*
 * Sends the statistic for opening saved translations.
 */
namespace DeepL.ViewModels.SavedTranslations
{
  public interface ISavedTranslationsViewModel
  {
    void SendOpenStatistic();
  }
}
