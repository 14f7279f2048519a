/*
 * Main window state as stored, mapped to WindowStateViewModel by name.
 */
namespace DeepL.Models.OptionsHandling
{
  public enum MainWindowState
  {
    Normal,
    Minimized,
    Maximized
  }
}
