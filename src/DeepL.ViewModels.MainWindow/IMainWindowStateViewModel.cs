/*
 * Contract for the main window's geometry, state, selected tab and visibility, raising
 * PropertyChanged so observers can follow changes, plus calls to save the position and publish tab
 * statistics.
 */
using System.ComponentModel;

namespace DeepL.ViewModels.MainWindow
{
  public interface IMainWindowStateViewModel : INotifyPropertyChanged
  {
    double Width { get; set; }
    double Height { get; set; }
    double Left { get; set; }
    double Top { get; set; }
    /// <summary>
    /// Per the tests, true below width 890; IsShrinkMoreMode turns true below 650.
    /// </summary>
    bool IsShrinkMode { get; }
    bool IsShrinkMoreMode { get; }
    WindowStateViewModel WindowState { get; set; }
    MainWindowTab SelectedTab { get; set; }
    bool IsVisible { get; set; }
    bool IsActive { get; set; }
    bool CanPublishStatistics { get; set; }
    void SaveWindowPosition();
    void PublishCurrentSelectedTabAsStatistic();
    void PublishTabSwitchAsStatistic(MainWindowTab toTab);
  }
}
