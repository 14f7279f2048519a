/*
 * Shows the Quicky onboarding.
 */
namespace DeepL.ViewModels.Onboarding.Display
{
  public interface IDisplayOnboardingQuicky
  {
    void Display();
  }
}
