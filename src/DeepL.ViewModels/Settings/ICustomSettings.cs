/*
 * Settings with a Color; the tests expect a custom environment indication in that color.
 */
namespace DeepL.ViewModels.Settings
{
  public interface ICustomSettings : ISettings
  {
    string Color { get; }
  }
}
