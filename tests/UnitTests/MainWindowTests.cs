/*
 * Unit tests for the main window view model, its window-state view model and the file drop
 * acceptor, all built over NSubstitute fakes. Create wires the fakes into real instances, so each
 * test stubs what it needs first and then calls Create. Subjects stand in for the user, OCR-file
 * and saved-translations streams, so tests can push values after construction. The main scheduler
 * is Scheduler.Immediate, so scheduled work runs at once on the calling thread and assertions can
 * follow each push directly.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models.Account;
using DeepL.Models.DocumentTranslation;
using DeepL.Models.Messages;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Session;
using DeepL.Models.Statistics.Domain;
using DeepL.NativeApps.Windows.Texts;
using DeepL.Utilities.Events;
using DeepL.Utilities.Logging;
using DeepL.Utilities.Scheduling;
using DeepL.ViewModels.Account.Display;
using DeepL.ViewModels.Experiments;
using DeepL.ViewModels.Experiments.Dna2839;
using DeepL.ViewModels.Helper;
using DeepL.ViewModels.HiddenMenu.Display;
using DeepL.ViewModels.Installer;
using DeepL.ViewModels.MainWindow;
using DeepL.ViewModels.Messages;
using DeepL.ViewModels.Notifications;
using DeepL.ViewModels.Ocr;
using DeepL.ViewModels.Onboarding.Display;
using DeepL.ViewModels.SavedTranslations;
using DeepL.ViewModels.SavedTranslations.Display;
using DeepL.ViewModels.Settings;
using DeepL.ViewModels.Translator;
using NSubstitute;
using Xunit;

namespace UnitTests
{
  public class MainWindowTests
  {
    private readonly IDialogConfigurationHandling dialogConfiguration = Substitute.For<IDialogConfigurationHandling>();
    private readonly IUserPreferencesHandling userPreferences = Substitute.For<IUserPreferencesHandling>();
    private readonly IEventAggregator events = Substitute.For<IEventAggregator>();
    private readonly ISessionManager sessionManager = Substitute.For<ISessionManager>();
    private readonly ILoginFacade loginFacade = Substitute.For<ILoginFacade>();
    private readonly Subject<IUser> userChanges = new Subject<IUser>();
    private readonly Subject<OcrPdfFile> pdfFiles = new Subject<OcrPdfFile>();
    private readonly Subject<SavedTranslationsDisplayMode> savedTranslationRequests = new Subject<SavedTranslationsDisplayMode>();
    private readonly IInstallerViewModel installer = Substitute.For<IInstallerViewModel>();
    private readonly IDisplayOnboardingQuicky onboardingQuicky = Substitute.For<IDisplayOnboardingQuicky>();
    private readonly ISavedTranslationsViewModel savedTranslations = Substitute.For<ISavedTranslationsViewModel>();
    private readonly IHiddenMenuAvailable hiddenMenu = Substitute.For<IHiddenMenuAvailable>();
    private readonly ITranslatorBridge translatorBridge = Substitute.For<ITranslatorBridge>();
    private readonly IPdfTextDetector pdfTextDetector = Substitute.For<IPdfTextDetector>();
    private readonly IDisplayProgressView displayProgressView = Substitute.For<IDisplayProgressView>();
    private readonly IProgressView progressView = Substitute.For<IProgressView>();
    private readonly IDisplayInactiveSubscriptionView inactiveSubscriptionView = Substitute.For<IDisplayInactiveSubscriptionView>();
    private readonly ILogger logger = Substitute.For<ILogger>();
    private readonly IWindowConfigurationHandling windowConfiguration = Substitute.For<IWindowConfigurationHandling>();
    private readonly ISupportedFileExtensions supportedFileExtensions = Substitute.For<ISupportedFileExtensions>();
    private readonly IDna3000 dna3000 = Substitute.For<IDna3000>();
    private readonly IDna2839 dna2839 = Substitute.For<IDna2839>();
    private readonly IDna3240 dna3240 = Substitute.For<IDna3240>();
    /// <summary>
    /// Not readonly because the title test swaps in a different settings fake before calling
    /// Create.
    /// </summary>
    private ISettings settings = Substitute.For<ISettings>();
    /// <summary>
    /// The cancel action handed to the last progress view shown, so a test can cancel the running
    /// PDF read.
    /// </summary>
    private Action cancelPdf;

    /// <summary>
    /// Stubs the streams, the progress view and the 1000 by 700 default size, then builds the state
    /// view model and the drop acceptor and passes them, with the fakes, into the main view model.
    /// </summary>
    private MainWindowViewModel Create()
    {
      loginFacade.ObserveUserChanges.Returns(userChanges);
      events.Observe<OcrPdfFile>().Returns(pdfFiles);
      var observeSavedTranslations = Substitute.For<IObserveDisplaySavedTranslations>();
      observeSavedTranslations.ObserveDisplaySavedTranslationRequests.Returns(savedTranslationRequests);
      // Captures the cancel action on each Show and returns the shared progressView, so tests can
      // check that Close was called.
      displayProgressView.Show(Arg.Any<string>(), Arg.Any<Action>()).Returns(call =>
      {
        cancelPdf = call.Arg<Action>();
        return progressView;
      });
      dna3000.DefaultWidth.Returns(1000);
      dna3000.DefaultHeight.Returns(700);
      var mainScheduler = Substitute.For<IHaveMainScheduler>();
      mainScheduler.MainScheduler.Returns(Scheduler.Immediate);
      var state = new MainWindowStateViewModel(windowConfiguration, events, installer, dna3000);
      var fileDropAcceptor = new FileDropAcceptor(supportedFileExtensions, events, loginFacade);
      return new MainWindowViewModel(Substitute.For<IMainWindowViewModelContext>(), dialogConfiguration, userPreferences, events, Substitute.For<INotificationsViewModel>(), sessionManager, loginFacade, installer, onboardingQuicky,
        savedTranslations, observeSavedTranslations, hiddenMenu, translatorBridge, pdfTextDetector, fileDropAcceptor, settings, displayProgressView, state, inactiveSubscriptionView, mainScheduler, logger, dna2839, dna3240);
    }

    /// <summary>
    /// A fake user; isActive defaults to true, so User(true) is a logged-in active user.
    /// </summary>
    private static IUser User(bool isLoggedIn, bool isActive = true)
    {
      var user = Substitute.For<IUser>();
      user.IsLoggedIn.Returns(isLoggedIn);
      user.IsActive.Returns(isActive);
      return user;
    }

    /// <summary>
    /// Rows: an active user who is not logged in gets only a.docx; an active, logged-in user also
    /// gets b.pdf; an inactive user gets nothing. c.exe is never accepted.
    /// </summary>
    [Theory]
    [InlineData(true, false, "a.docx")]
    [InlineData(true, true, "a.docx b.pdf")]
    [InlineData(false, true, "")]
    public void AcceptsTheDroppedFilesSupportedForTheActiveUser(bool isActive, bool isLoggedIn, string expected)
    {
      var user = User(isLoggedIn, isActive);
      loginFacade.CurrentUser.Returns(user);
      // .docx files always pass; .pdf files pass only when the login flag is true.
      supportedFileExtensions.IsFileSupported(Arg.Any<string>(), Arg.Any<bool>())
        .Returns(call => call.ArgAt<string>(0).EndsWith(".docx") || call.ArgAt<bool>(1) && call.ArgAt<string>(0).EndsWith(".pdf"));
      var fileDropAcceptor = Create().FileDropAcceptor;

      var accepted = fileDropAcceptor.SelectFilesToAccept(new[] { "a.docx", "b.pdf", "c.exe" }).ToArray();
      fileDropAcceptor.AcceptDrop(accepted);

      Assert.Equal(expected, string.Join(" ", accepted));
      // FileDropped is published exactly once, even when the accepted list is empty, as in the
      // third row.
      events.Received(1).Publish(Arg.Is<FileDropped>(drop => drop.Files.SequenceEqual(accepted)));
    }

    /// <summary>
    /// Width 800 and top 20 come from the stored values; height falls back to the default 700, and
    /// left to 100.
    /// </summary>
    [Fact]
    public void RestoresTheStoredWindowAndDefaultsWhereNothingIsStored()
    {
      windowConfiguration.WindowWidth.Returns(800);
      windowConfiguration.WindowTop.Returns(20);
      windowConfiguration.LastWindowState.Returns(MainWindowState.Maximized);

      var state = Create().MainWindowStateViewModel;

      Assert.Equal((800d, 700d, 100d, 20d, WindowStateViewModel.Maximized), (state.Width, state.Height, state.Left, state.Top, state.WindowState));
    }

    [Theory]
    [InlineData(true, true, "3.3.0.0", false, 1000, true)]
    [InlineData(true, true, "3.3.0.0", true, 800, true)]
    [InlineData(true, true, "3.2.9.0", false, 800, false)]
    [InlineData(true, false, "3.3.0.0", false, 800, false)]
    [InlineData(false, true, "3.3.0.0", false, 800, false)]
    public void KeepsTheSmallerDefaultSizeOnceAfterAnUpdate(bool showSmaller, bool wasUpdated, string version, bool setDefaultBefore, double expectedWidth, bool expectedSetDefault)
    {
      dna3000.ShowSmallerDefaultWindowSize.Returns(showSmaller);
      installer.WasUpdated.Returns(wasUpdated);
      installer.WasUpdatedToVersion.Returns(Version.Parse(version));
      windowConfiguration.SetDefaultWindowSize = setDefaultBefore;
      windowConfiguration.WindowWidth.Returns(800);

      Assert.Equal(expectedWidth, Create().MainWindowStateViewModel.Width);
      Assert.Equal(expectedSetDefault, windowConfiguration.SetDefaultWindowSize);
    }

    /// <summary>
    /// The limits are exclusive: 890 is not shrink mode and 889 is; 650 is not shrink-more mode and
    /// 649 is.
    /// </summary>
    [Theory]
    [InlineData(890, false, false)]
    [InlineData(889, true, false)]
    [InlineData(650, true, false)]
    [InlineData(649, true, true)]
    public void ShrinkModesFollowTheWidth(double width, bool shrink, bool shrinkMore)
    {
      var state = Create().MainWindowStateViewModel;

      state.Width = width;

      Assert.Equal((shrink, shrinkMore), (state.IsShrinkMode, state.IsShrinkMoreMode));
    }

    /// <summary>
    /// Width 1000 and height 700 are the defaults from Create. A NaN top is expected to suppress
    /// the save, so SetPosition is received zero times.
    /// </summary>
    [Theory]
    [InlineData(WindowStateViewModel.Normal, MainWindowState.Normal, 100, 1)]
    [InlineData(WindowStateViewModel.Minimized, MainWindowState.Minimized, 100, 1)]
    [InlineData(WindowStateViewModel.Maximized, MainWindowState.Maximized, 100, 1)]
    [InlineData(WindowStateViewModel.Normal, MainWindowState.Normal, double.NaN, 0)]
    public void SavesAFinitePositionWithTheWindowState(WindowStateViewModel windowState, MainWindowState expected, double top, int saves)
    {
      var state = Create().MainWindowStateViewModel;
      state.WindowState = windowState;
      state.Left = 5;
      state.Top = top;

      state.SaveWindowPosition();

      windowConfiguration.Received(saves).SetPosition(expected, 5, top, 1000, 700);
    }

    /// <summary>
    /// Selecting saved translations while hidden publishes nothing until IsVisible turns true,
    /// which publishes it once. The first switch to documents publishes once, and the repeat
    /// publishes nothing. A tab switch to the already selected tab is expected to publish nothing,
    /// so the only TabSwitchStatistic is the switch to Translator, mapped to Tab.Text.
    /// </summary>
    [Fact]
    public void PublishesViewOpenedStatisticsWhileVisibleAndTabSwitchStatistics()
    {
      var state = Create().MainWindowStateViewModel;

      state.SelectedTab = MainWindowTab.SavedTranslations;
      state.IsVisible = true;
      state.SelectedTab = MainWindowTab.DocumentTranslator;
      state.SelectedTab = MainWindowTab.DocumentTranslator;
      state.PublishTabSwitchAsStatistic(MainWindowTab.DocumentTranslator);
      state.PublishTabSwitchAsStatistic(MainWindowTab.Translator);

      events.Received(1).Publish(Arg.Is<ViewOpenedStatistic>(s => s.Kind == ViewOpenedKind.SavedTranslations));
      events.Received(1).Publish(Arg.Is<ViewOpenedStatistic>(s => s.Kind == ViewOpenedKind.Documents));
      events.Received(1).Publish(Arg.Any<TabSwitchStatistic>());
      events.Received(1).Publish(Arg.Is<TabSwitchStatistic>(s => s.ToTab == TabSwitchStatistic.Tab.Text));
    }

    /// <summary>
    /// Row one expects the title "DeepL " with no environment part. The other rows expect the
    /// server name, "(Custom)" or "(Original)" depending on whether the settings are
    /// ICustomSettings, and "0install" or "squirrel" depending on IsZeroInstall.
    /// </summary>
    [Theory]
    [InlineData("LIVE", true, false, false, " ")]
    [InlineData("test", false, true, false, "  Environment: \"test\" (Original) squirrel")]
    [InlineData("test", true, true, true, "  Environment: \"test\" (Custom) 0install")]
    public void TitleFollowsTheUserAndNamesTheEnvironment(string server, bool custom, bool hiddenMenuAvailable, bool zeroInstall, string expectedEnd)
    {
      // Must happen before Create, which passes settings to the view model's constructor.
      settings = custom ? Substitute.For<ICustomSettings>() : Substitute.For<ISettings>();
      settings.Server.Returns(server);
      (settings as ICustomSettings)?.Color.Returns("red");
      hiddenMenu.IsHiddenMenuAvailable.Returns(hiddenMenuAvailable);
      installer.IsZeroInstall.Returns(zeroInstall);
      var viewModel = Create();
      // Before any user change the fake CurrentUser is not logged in, so the title lacks "Pro".
      // The indication color is "red" for custom settings and empty otherwise.
      Assert.Equal(("DeepL" + expectedEnd, false, custom, custom ? "red" : ""), (viewModel.Title, viewModel.IsLoggedIn, viewModel.ShowCustomEnvironmentIndication, viewModel.CustomEnvironmentIndicationColor));

      userChanges.OnNext(User(true));

      Assert.Equal(("DeepL Pro" + expectedEnd, true), (viewModel.Title, viewModel.IsLoggedIn));
    }

    /// <summary>
    /// At width 600 the tab titles are the short texts, and the saved translations title is cut to
    /// "Saved t". Maximizing brings back the full titles at the same width.
    /// </summary>
    [Fact]
    public void TabTitlesFollowTheWidthAndWindowState()
    {
      var viewModel = Create();

      viewModel.MainWindowStateViewModel.Width = 600;
      Assert.Equal((Texts.main_window_tab_translator_short, Texts.main_window_tab_doc_trans_files_short, "Saved t"),
        (viewModel.TranslatorTabTitle, viewModel.DocumentTranslatorTabTitle, viewModel.SavedTranslationsTabTitle));

      viewModel.MainWindowStateViewModel.WindowState = WindowStateViewModel.Maximized;
      Assert.Equal((Texts.main_window_tab_translator, Texts.main_window_tab_doc_trans_files, Texts.saved_translations_title),
        (viewModel.TranslatorTabTitle, viewModel.DocumentTranslatorTabTitle, viewModel.SavedTranslationsTabTitle));
    }

    /// <summary>
    /// One OcrPdfFile message is expected to show progress with the file name only, put the texts
    /// joined by a newline into the translator, publish the statistic and close the progress view.
    /// </summary>
    [Fact]
    public void ReadsAPdfIntoTheTranslator()
    {
      userPreferences.ScreenCaptureLanguages.Returns(new[] { "en" });
      pdfTextDetector.DetectTextFromPdfAsync("/docs/a.pdf", userPreferences.ScreenCaptureLanguages, Arg.Any<CancellationToken>())
        .Returns(PdfTextDetectionResult.Succeeded("/docs/a.pdf", new[] { "one", "two" }, 2, new[] { "en" }));
      Create();

      pdfFiles.OnNext(new OcrPdfFile("/docs/a.pdf"));

      displayProgressView.Received(1).Show(string.Format(Texts.ocr_pdf_process, "a.pdf"), Arg.Any<Action>());
      translatorBridge.Received(1).SetSourceTextAsync("one\ntwo");
      // "one" plus "\n" plus "two" is 3 + 1 + 3 = 7 characters, and the page count 2 comes from
      // the result.
      events.Received(1).Publish(Arg.Is<PdfDetectionStatistic>(s => s.TextLength == 7 && s.PageCount == 2));
      progressView.Received(1).Close();
    }

    /// <summary>
    /// A failing detection is expected to log one error, publish one Notification with the failure
    /// text and still close the progress view.
    /// </summary>
    [Fact]
    public void APdfFailureIsLoggedAndNotified()
    {
      pdfTextDetector.DetectTextFromPdfAsync(default, default, default).ReturnsForAnyArgs(Task.FromException<PdfTextDetectionResult>(new Exception()));
      Create();

      pdfFiles.OnNext(new OcrPdfFile("a.pdf"));

      logger.Received(1).Error(Arg.Any<string>(), Arg.Any<object[]>());
      events.Received(1).Publish(Arg.Is<Notification>(n => n.Message == Texts.ocr_pdf_failed));
      progressView.Received(1).Close();
    }

    /// <summary>
    /// The read of a.pdf is cancelled while it runs, either by invoking the captured cancel action
    /// or by a newer b.pdf arriving. Its result must not reach the translator, no notification may
    /// follow, and the progress view must still close.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ACancelledPdfGivesNoResult(bool cancelByNewerPdf)
    {
      pdfTextDetector.DetectTextFromPdfAsync(default, default, default).ReturnsForAnyArgs(call =>
      {
        var pdfFile = call.ArgAt<string>(0);
        if (pdfFile == "a.pdf" && cancelByNewerPdf) pdfFiles.OnNext(new OcrPdfFile("b.pdf"));
        else if (pdfFile == "a.pdf") cancelPdf();
        return PdfTextDetectionResult.Succeeded(pdfFile, new[] { pdfFile }, 1, new string[0]);
      });
      Create();

      pdfFiles.OnNext(new OcrPdfFile("a.pdf"));

      translatorBridge.DidNotReceive().SetSourceTextAsync("a.pdf");
      events.DidNotReceive().Publish(Arg.Any<Notification>());
      progressView.Received().Close();
    }

    /// <summary>
    /// Two Show requests: as a panel it becomes visible and the open statistic is sent once; as a
    /// tab only the tab becomes visible and no statistic is sent. Hide then makes the panel
    /// invisible.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SavedTranslationsRequestsShowThePanelUnlessItIsATab(bool asTab)
    {
      dna3240.ShowSavedTranslationsAsTab.Returns(asTab);
      var viewModel = Create();

      savedTranslationRequests.OnNext(SavedTranslationsDisplayMode.Show);
      savedTranslationRequests.OnNext(SavedTranslationsDisplayMode.Show);

      Assert.Equal((!asTab, asTab), (viewModel.IsSavedTranslationsVisible, viewModel.IsSavedTranslationsTabVisible));
      savedTranslations.Received(asTab ? 0 : 1).SendOpenStatistic();
      savedTranslationRequests.OnNext(SavedTranslationsDisplayMode.Hide);
      Assert.False(viewModel.IsSavedTranslationsVisible);
    }

    [Theory]
    [InlineData(false, false, true)]
    [InlineData(true, false, false)]
    [InlineData(true, true, true)]
    public void ShowsTheQuickyOnboardingOnceAfterAnUpdate(bool onlyWhenVisible, bool isVisible, bool expected)
    {
      dna2839.ShowQuickyOnboardingOnlyWhenVisible.Returns(onlyWhenVisible);
      installer.WasUpdated.Returns(true);
      installer.WasUpdatedToVersion.Returns(new Version(3, 2, 0, 0));
      var viewModel = Create();
      viewModel.MainWindowStateViewModel.IsVisible = isVisible;

      Assert.Equal(expected, viewModel.ShowOnboardingQuickyIfNeeded());
      Assert.False(viewModel.ShowOnboardingQuickyIfNeeded() && expected);

      Assert.Equal((expected, expected), (userPreferences.IsQuickyEnabled, dialogConfiguration.HasQuickyOnboardingBeenShown));
      onboardingQuicky.Received(expected ? 1 : 0).Display();
    }

    /// <summary>
    /// A logged-in active user shows nothing; a later inactive user shows the inactive-subscription
    /// view once.
    /// </summary>
    [Fact]
    public void AnInactiveSubscriptionIsShown()
    {
      Create();

      userChanges.OnNext(User(true));
      inactiveSubscriptionView.DidNotReceive().Show();
      userChanges.OnNext(User(true, false));

      inactiveSubscriptionView.Received(1).Show();
    }

    /// <summary>
    /// With nothing stored, the expected save is Normal state at 100,100 with the default size of
    /// 1000 by 700.
    /// </summary>
    [Fact]
    public void ClosingTheWindowSavesItsPosition()
    {
      Create().WindowClosed.Execute(null);

      windowConfiguration.Received(1).SetPosition(MainWindowState.Normal, 100, 100, 1000, 700);
    }

    /// <summary>
    /// CanPublishStatistics gates the view-opened, closed and opened-by-document statistics
    /// together: each is published once when it is on and never when it is off.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OneSwitchTurnsAllStatisticsOnOrOff(bool canPublish)
    {
      var viewModel = Create();

      viewModel.CanPublishStatistics = canPublish;
      viewModel.MainWindowStateViewModel.IsVisible = true;
      viewModel.PublishClosedStatistic();
      viewModel.PublishOpenedByDocumentStatistic();

      var count = canPublish ? 1 : 0;
      events.Received(count).Publish(Arg.Any<ViewOpenedStatistic>());
      events.Received(count).Publish(Arg.Any<ClosedStatistic>());
      events.Received(count).Publish(Arg.Is<OpenedStatistic>(s => s.Mode == OpenMode.Documents));
    }

    /// <summary>
    /// SignalActivity sends one session signal. Setting the onboarding flag writes it through to
    /// the dialog configuration. After Dispose a new logged-in user no longer changes IsLoggedIn,
    /// and Initialize has been called once.
    /// </summary>
    [Fact]
    public void SignalsActivityKeepsTheOnboardingFlagAndEndsSubscriptionsOnDispose()
    {
      var viewModel = Create();

      viewModel.SignalActivity();
      viewModel.HasDocumentTranslationOnboardingBeenShown = true;
      viewModel.Dispose();
      userChanges.OnNext(User(true));

      loginFacade.Received(1).Initialize();
      sessionManager.Received(1).Signal();
      Assert.True(dialogConfiguration.HasDocumentTranslationOnboardingBeenShown && viewModel.HasDocumentTranslationOnboardingBeenShown);
      Assert.False(viewModel.IsLoggedIn);
    }
  }
}
