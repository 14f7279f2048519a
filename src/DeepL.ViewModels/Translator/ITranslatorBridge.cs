/*
 * Puts text into the translator's source field.
 */
using System.Threading.Tasks;

namespace DeepL.ViewModels.Translator
{
  public interface ITranslatorBridge
  {
    Task SetSourceTextAsync(string text);
  }
}
