/*
 * When set, the Quicky onboarding is shown only while the window is visible.
 */
namespace DeepL.ViewModels.Experiments.Dna2839
{
  public interface IDna2839
  {
    bool ShowQuickyOnboardingOnlyWhenVisible { get; }
  }
}
