/*
 * How the app was opened; only Documents exists.
 */
namespace DeepL.Models.Statistics.Domain
{
  public enum OpenMode
  {
    Documents
  }
}
