/*
 * Default window size, and the flag for keeping that size after an update.
 */
namespace DeepL.ViewModels.Experiments
{
  public interface IDna3000
  {
    double DefaultWidth { get; }
    double DefaultHeight { get; }
    bool ShowSmallerDefaultWindowSize { get; }
  }
}
