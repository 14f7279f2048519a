/*
 * Stored main window geometry and state; the nullable getters allow a value to be absent, and the
 * tests expect defaults in that case.
 */
namespace DeepL.Models.OptionsHandling
{
  public interface IWindowConfigurationHandling
  {
    bool SetDefaultWindowSize { get; set; }
    double? WindowWidth { get; }
    double? WindowHeight { get; }
    double? WindowLeft { get; }
    double? WindowTop { get; }
    MainWindowState LastWindowState { get; }
    void SetPosition(MainWindowState windowState, double left, double top, double width, double height);
  }
}
