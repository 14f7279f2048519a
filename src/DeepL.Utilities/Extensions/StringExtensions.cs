/*
 * Cuts text to maxLength characters: "hello" with 3 gives "hel"; shorter text comes back
 * unchanged.
 */
namespace DeepL.Utilities.Extensions
{
  public static class StringExtensions
  {
    public static string LimitLength(this string text, int maxLength) => text.Length > maxLength ? text.Substring(0, maxLength) : text;
  }
}
