/*
 * Persistent flags recording which onboarding dialogs were already shown or wanted.
 */
namespace DeepL.Models.OptionsHandling
{
  public interface IDialogConfigurationHandling
  {
    bool HasDocumentTranslationOnboardingBeenShown { get; set; }
    bool WantsToShowQuickyOnboarding { get; set; }
    bool HasQuickyOnboardingBeenShown { get; set; }
  }
}
