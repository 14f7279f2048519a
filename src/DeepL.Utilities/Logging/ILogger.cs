/*
 * Error logging with a message template and its values.
 */
namespace DeepL.Utilities.Logging
{
  public interface ILogger
  {
    void Error(string messageTemplate, params object[] propertyValues);
  }
}
