/*
 * A shown progress view whose message can change until Close.
 */
namespace DeepL.ViewModels.Helper
{
  public interface IProgressView
  {
    string Message { get; set; }
    void Close();
  }
}
