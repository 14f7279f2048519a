/*
 * The server name, which the tests expect to see in the title.
 */
namespace DeepL.ViewModels.Settings
{
  public interface ISettings
  {
    string Server { get; }
  }
}
