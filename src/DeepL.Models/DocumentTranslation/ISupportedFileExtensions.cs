/*
 * Decides whether a file may be dropped, given the login state.
 */
namespace DeepL.Models.DocumentTranslation
{
  public interface ISupportedFileExtensions
  {
    bool IsFileSupported(string file, bool isLoggedIn);
  }
}
