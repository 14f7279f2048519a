/*
 * Holds the main window's size, position, state, visibility and selected tab, and derives two
 * shrink flags from the width. The constructor chooses between the dna3000 defaults and the last
 * saved placement; LoadLastWindowPosition reads that placement and SaveWindowPosition writes it
 * back through the window configuration handling. Changing the selected tab or the visibility
 * publishes a view-opened statistic, and every statistic passes the CanPublishStatistics gate in
 * PublishEvent.
 */
using System;
using System.Reactive;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Statistics.Domain;
using DeepL.Utilities.Events;
using DeepL.ViewModels.Experiments;
using DeepL.ViewModels.Helper;
using DeepL.ViewModels.Installer;

namespace DeepL.ViewModels.MainWindow
{
  class MainWindowStateViewModel : ViewModelBase, IMainWindowStateViewModel
  {
    private readonly IWindowConfigurationHandling windowConfigurationHandling;
    private readonly IEventPublisher eventPublisher;
    private readonly IDna3000 dna3000;

    public static double ShrinkModeThreshold => 890;

    private double width;
    public double Width
    {
      get => width;
      // Only a real change recomputes the shrink flags, so they stay in step with every width set
      // through this property.
      set { if (SetAndRaisePropertyChanged(ref width, value)) { UpdateShrinkModes(); } }
    }

    private double height;
    public double Height { get => height; set => SetAndRaisePropertyChanged(ref height, value); }

    private double left = startWindowLeft;
    public double Left { get => left; set => SetAndRaisePropertyChanged(ref left, value); }

    private double top = startWindowTop;
    public double Top { get => top; set => SetAndRaisePropertyChanged(ref top, value); }

    private bool isShrinkMode;
    public bool IsShrinkMode
    {
      get => isShrinkMode;
      private set => SetAndRaisePropertyChanged(ref isShrinkMode, value);
    }

    public static double ShrinkMoreModeThreshold => 650;

    private bool isShrinkMoreMode;
    public bool IsShrinkMoreMode
    {
      get => isShrinkMoreMode;
      private set => SetAndRaisePropertyChanged(ref isShrinkMoreMode, value);
    }

    private WindowStateViewModel windowState;
    public WindowStateViewModel WindowState { get => windowState; set => SetAndRaisePropertyChanged(ref windowState, value); }

    private MainWindowTab selectedTab;
    public MainWindowTab SelectedTab
    {
      get => selectedTab;
      set { if (SetAndRaisePropertyChanged(ref selectedTab, value)) PublishCurrentSelectedTabAsStatistic(); }
    }

    private bool isVisible;
    public bool IsVisible
    {
      get => isVisible;
      set { if (SetAndRaisePropertyChanged(ref isVisible, value)) PublishCurrentSelectedTabAsStatistic(); }
    }

    private bool isActive;
    public bool IsActive { get => isActive; set => SetAndRaisePropertyChanged(ref isActive, value); }
    
    public bool CanPublishStatistics { get; set; } = true;

    private static readonly double startWindowLeft = 100;
    private static readonly double startWindowTop = 100;

    public MainWindowStateViewModel(IWindowConfigurationHandling windowConfigurationHandling, IEventPublisher eventPublisher, IInstallerViewModel installerViewModel, IDna3000 dna3000)
    {
      this.windowConfigurationHandling = windowConfigurationHandling;
      this.eventPublisher = eventPublisher;
      this.dna3000 = dna3000;

      // These fields are assigned directly, which raises no change notification; the
      // UpdateShrinkModes call at the end brings the flags in line in either branch.
      width = dna3000.DefaultWidth;
      height = dna3000.DefaultHeight;

      if (dna3000.ShowSmallerDefaultWindowSize)
      {
        if (!installerViewModel.WasUpdated || new Version(3, 3, 0, 0) > installerViewModel.WasUpdatedToVersion || windowConfigurationHandling.SetDefaultWindowSize)
        {
          LoadLastWindowPosition();
        }
        else
        {
          windowConfigurationHandling.SetDefaultWindowSize = true;
        }
      }
      else
      {
        LoadLastWindowPosition();
      }

      UpdateShrinkModes();
    }

    private void UpdateShrinkModes()
    {
      // Example: a width of 700 gives IsShrinkMode true (below 890) and IsShrinkMoreMode false
      // (not below 650); a width of 600 sets both.
      IsShrinkMode = Width < ShrinkModeThreshold;
      IsShrinkMoreMode = Width < ShrinkMoreModeThreshold;
    }

    public void SaveWindowPosition()
    {
      // If any of the four values is NaN or infinite, the stored placement is left untouched.
      if (!IsMainWindowPositionValid()) return;

      // Any state other than minimized or maximized is stored as Normal.
      var newWindowState = WindowState == WindowStateViewModel.Minimized ? MainWindowState.Minimized :
        WindowState == WindowStateViewModel.Maximized ? MainWindowState.Maximized :
        MainWindowState.Normal;

      windowConfigurationHandling.SetPosition(newWindowState, Left, Top, Width, Height);
    }

    private void LoadLastWindowPosition()
    {
      // Each stored value that is null falls back on its own, so a partial configuration mixes
      // saved and default values.
      Width = windowConfigurationHandling.WindowWidth ?? dna3000.DefaultWidth;
      Height = windowConfigurationHandling.WindowHeight ?? dna3000.DefaultHeight;
      Left = windowConfigurationHandling.WindowLeft ?? startWindowLeft;
      Top = windowConfigurationHandling.WindowTop ?? startWindowTop;
      WindowState = windowConfigurationHandling.LastWindowState switch
      {
        MainWindowState.Minimized => WindowStateViewModel.Minimized,
        MainWindowState.Maximized => WindowStateViewModel.Maximized,
        _ => WindowStateViewModel.Normal,
      };
    }

    private bool IsMainWindowPositionValid()
    {
      return double.IsFinite(Top) && double.IsFinite(Left) && double.IsFinite(Height) && double.IsFinite(Width);
    }

    public void PublishCurrentSelectedTabAsStatistic()
    {
      // This runs from the SelectedTab and IsVisible setters. Hiding the window sends nothing,
      // while showing it reports the current tab.
      if (!IsVisible) return;

      var viewOpenedKind = SelectedTab switch
      {
        MainWindowTab.Translator => ViewOpenedKind.Text,
        MainWindowTab.DocumentTranslator => ViewOpenedKind.Documents,
        MainWindowTab.SavedTranslations => ViewOpenedKind.SavedTranslations,
        _ => (ViewOpenedKind?)null
      };

      // Tabs other than the three mapped ones publish nothing.
      if (viewOpenedKind is { } kind) PublishEvent(new ViewOpenedStatistic(kind));
    }
    public void PublishTabSwitchAsStatistic(MainWindowTab toTab)
    {
      // This must run before SelectedTab changes to the target tab; after the change, the equality
      // check suppresses the statistic.
      if (SelectedTab == toTab) return;
      var tabToSwitch = toTab switch
      {
        MainWindowTab.Translator => TabSwitchStatistic.Tab.Text,
        MainWindowTab.DocumentTranslator => TabSwitchStatistic.Tab.Documents,
        MainWindowTab.SavedTranslations => TabSwitchStatistic.Tab.SavedTranslations,
        _ => (TabSwitchStatistic.Tab?)null
      };
      if (tabToSwitch is { } t) PublishEvent(new TabSwitchStatistic(t));
    }

    private void PublishEvent(object message)
    {
      // MainWindowViewModel.CanPublishStatistics reads and writes this same flag, so turning it
      // off silences both classes.
      if (CanPublishStatistics) eventPublisher.Publish(message);
    }
  }
}
