/*
 * Drives the main window: it keeps the title and login flag in step with the current user, turns
 * OcrPdfFile events into translator source text, shows or hides saved translations, shortens tab
 * headers on narrow windows and decides when the quicky onboarding is due. Window geometry and the
 * statistics gate live in the injected MainWindowStateViewModel, which the Width and WindowState
 * observation and CanPublishStatistics read. PDF processing keeps one cancellation source and one
 * progress view in fields shared by ProcessPdfFileAsync, ShowPdfProgress and HidePdfProgress. All
 * subscriptions go into disposables, which Dispose releases.
 */
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DeepL.Models.Account;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Session;
using DeepL.Models.Statistics.Domain;
using DeepL.NativeApps.Windows.Texts;
using DeepL.Utilities.Events;
using DeepL.Utilities.Extensions;
using DeepL.Utilities.Scheduling;
using DeepL.ViewModels.Account.Display;
using DeepL.ViewModels.Experiments.Dna2839;
using DeepL.ViewModels.HiddenMenu.Display;
using DeepL.ViewModels.Installer;
using DeepL.ViewModels.Messages;
using DeepL.ViewModels.Notifications;
using DeepL.ViewModels.Onboarding.Display;
using DeepL.ViewModels.SavedTranslations;
using DeepL.ViewModels.SavedTranslations.Display;
using DeepL.ViewModels.Experiments;
using DeepL.ViewModels.Helper;
using DeepL.ViewModels.Ocr;
using DeepL.ViewModels.Settings;
using DeepL.ViewModels.Translator;
using DeepL.Utilities.Logging;

namespace DeepL.ViewModels.MainWindow
{
  public class MainWindowViewModel : ViewModelBase, INotificationsViewModelProvider, IDisposable
  {
    private readonly CompositeDisposable disposables = new CompositeDisposable();
    /// <summary>
    /// Cancellation source of the latest PDF request; it is replaced on each new request and is
    /// cancelled from the progress view.
    /// </summary>
    private CancellationTokenSource pdfProcessingCancellationTokenSource;
    private readonly IDialogConfigurationHandling dialogConfigurationHandling;
    private readonly IUserPreferencesHandling userPreferencesHandling;
    private readonly IEventPublisher events;
    private readonly ISessionManager sessionManager;
    private readonly IInstallerViewModel installerViewModel;
    private readonly IDisplayOnboardingQuicky displayOnboardingQuicky;
    private readonly IHiddenMenuAvailable hiddenMenuAvailable;
    private readonly IPdfTextDetector pdfTextDetector;
    private readonly ISettings settings;
    private readonly IDisplayProgressView displayProgressView;
    private readonly ILogger logger;
    private readonly IDna2839 dna2839;
    private readonly IDna3240 dna3240;

    public static double MinWidth => 480;

    private string title;
    public string Title { get => title; set => SetAndRaisePropertyChanged(ref title, value); }

    private bool isLoggedIn;
    public bool IsLoggedIn { get => isLoggedIn; set => SetAndRaisePropertyChanged(ref isLoggedIn, value); }

    private string translatorTabTitle = Texts.main_window_tab_translator;
    public string TranslatorTabTitle { get => translatorTabTitle; set => SetAndRaisePropertyChanged(ref translatorTabTitle, value); }

    private string documentTranslatorTabTitle = Texts.main_window_tab_doc_trans;
    public string DocumentTranslatorTabTitle { get => documentTranslatorTabTitle; set => SetAndRaisePropertyChanged(ref documentTranslatorTabTitle, value); }

    private string savedTranslationsTabTitle = Texts.saved_translations_title;
    public string SavedTranslationsTabTitle { get => savedTranslationsTabTitle; set => SetAndRaisePropertyChanged(ref savedTranslationsTabTitle, value); }

    public bool HasDocumentTranslationOnboardingBeenShown
    {
      get => dialogConfigurationHandling.HasDocumentTranslationOnboardingBeenShown;
      set => dialogConfigurationHandling.HasDocumentTranslationOnboardingBeenShown = value;
    }

    public ICommand WindowClosed { get; }
    public INotificationsViewModel NotificationsViewModel { get; }

    /// <summary>
    /// Forwards to the state view model, so this class and MainWindowStateViewModel share one
    /// statistics gate.
    /// </summary>
    public bool CanPublishStatistics
    {
      get => MainWindowStateViewModel.CanPublishStatistics;
      set => MainWindowStateViewModel.CanPublishStatistics = value;
    }

    private bool isSavedTranslationsVisible;
    public bool IsSavedTranslationsVisible { get => isSavedTranslationsVisible; set => SetAndRaisePropertyChanged(ref isSavedTranslationsVisible, value); }

    public ISavedTranslationsViewModel SavedTranslationsViewModel { get; }
    public IMainWindowStateViewModel MainWindowStateViewModel { get; }

    public IFileDropAcceptor FileDropAcceptor { get; }

    public bool ShowCustomEnvironmentIndication { get; }
    public string CustomEnvironmentIndicationColor { get; }

    public bool IsSavedTranslationsTabVisible => dna3240.ShowSavedTranslationsAsTab;

    public MainWindowViewModel(IMainWindowViewModelContext mainWindowViewModelContext, IDialogConfigurationHandling dialogConfigurationHandling, IUserPreferencesHandling userPreferencesHandling, IEventAggregator events, INotificationsViewModel notificationsViewModel, ISessionManager sessionManager, ILoginFacade loginFacade, IInstallerViewModel installerViewModel, IDisplayOnboardingQuicky displayOnboardingQuicky, ISavedTranslationsViewModel savedTranslationsViewModel, IObserveDisplaySavedTranslations observeDisplaySavedTranslations, IHiddenMenuAvailable hiddenMenuAvailable, ITranslatorBridge translatorBridge, IPdfTextDetector pdfTextDetector, IFileDropAcceptor fileDropAcceptor, ISettings settings, IDisplayProgressView displayProgressView, IMainWindowStateViewModel mainWindowStateViewModel, IDisplayInactiveSubscriptionView displayInactiveSubscriptionView, IHaveMainScheduler haveMainScheduler, ILogger logger, IDna2839 dna2839, IDna3240 dna3240)
    {
      this.dialogConfigurationHandling = dialogConfigurationHandling;
      this.userPreferencesHandling = userPreferencesHandling;
      this.events = events;
      NotificationsViewModel = notificationsViewModel;
      this.sessionManager = sessionManager;
      this.installerViewModel = installerViewModel;
      this.displayOnboardingQuicky = displayOnboardingQuicky;
      this.hiddenMenuAvailable = hiddenMenuAvailable;
      SavedTranslationsViewModel = savedTranslationsViewModel;
      FileDropAcceptor = fileDropAcceptor;
      this.pdfTextDetector = pdfTextDetector;
      this.settings = settings;
      this.logger = logger;
      this.displayProgressView = displayProgressView;
      MainWindowStateViewModel = mainWindowStateViewModel;
      this.dna2839 = dna2839;
      this.dna3240 = dna3240;

      ShowCustomEnvironmentIndication = settings is ICustomSettings;
      // Empty when the settings are not custom or carry no color.
      CustomEnvironmentIndicationColor = (settings as ICustomSettings)?.Color ?? "";

      // The initial value comes from the current user, and the subscription covers later changes.
      // Because the subscription is made before Initialize, any user change that Initialize
      // publishes is already observed.
      IsLoggedIn = loginFacade.CurrentUser.IsLoggedIn;
      loginFacade.ObserveUserChanges.Subscribe(u =>
      {
        SetTitle(u);
        IsLoggedIn = u.IsLoggedIn;
      }).DisposeLaterBy(disposables);
      SetTitle(loginFacade.CurrentUser);
      loginFacade.Initialize();

      WindowClosed = new SimpleCommand(mainWindowStateViewModel.SaveWindowPosition);

      // SelectMany starts ProcessPdfFileAsync for each OcrPdfFile event and passes its result on
      // when that task completes.
      events.Observe<OcrPdfFile>().SelectMany(ocrPdfFile => ProcessPdfFileAsync(ocrPdfFile.PdfFile))
        .Subscribe(detectionResult =>
        {
          if (detectionResult.IsSuccess)
          {
            // Example: page texts "ab" and "cd" become "ab\ncd", which the statistic reports with
            // a length of 5.
            var sourceText = string.Join("\n", detectionResult.Texts);
            translatorBridge.SetSourceTextAsync(sourceText);
            PublishEvent(new PdfDetectionStatistic(sourceText.Length, detectionResult.PageCount, detectionResult.UsedLanguages));
          }
          else if (!detectionResult.IsCancelled)
          {
            // Cancelled runs stay silent; only other failures show a notification.
            events.Publish(new Notifications.Notification(Texts.ocr_pdf_failed));
          }
        }).DisposeLaterBy(disposables);

      UpdateTabHeaders();

      // Requests are ignored whenever saved translations are shown as a tab instead of as an
      // overlay.
      observeDisplaySavedTranslations.ObserveDisplaySavedTranslationRequests
        .Where(_ => !dna3240.ShowSavedTranslationsAsTab)
        .Subscribe(displayMode =>
      {
        var wasVisible = IsSavedTranslationsVisible;
        IsSavedTranslationsVisible = displayMode == SavedTranslationsDisplayMode.Show;

        // Only a change from hidden to shown sends the open statistic; a repeated Show request
        // does not.
        if (!wasVisible && IsSavedTranslationsVisible) savedTranslationsViewModel.SendOpenStatistic();
      }).DisposeLaterBy(disposables);

      // Tab headers depend on both width and maximized state, so a change in either recomputes
      // them.
      MainWindowStateViewModel.ObserveProperty(nameof(IMainWindowStateViewModel.Width), nameof(IMainWindowStateViewModel.WindowState))
        .Subscribe(_ =>
        {
          UpdateTabHeaders();
        })
        .DisposeLaterBy(disposables);

      var shouldShowQuickyOnboarding =
        !this.dialogConfigurationHandling.WantsToShowQuickyOnboarding &&
        this.installerViewModel.WasUpdated &&
        new Version(3, 2, 0, 0) <= this.installerViewModel.WasUpdatedToVersion &&
        !this.userPreferencesHandling.IsQuickyEnabled &&
        !this.dialogConfigurationHandling.HasQuickyOnboardingBeenShown;
      if (shouldShowQuickyOnboarding) this.dialogConfigurationHandling.WantsToShowQuickyOnboarding = true;
      // Observed on the main scheduler because it shows a view; every change that reports an
      // inactive user shows the view again.
      loginFacade.ObserveUserChanges.ObserveOn(haveMainScheduler.MainScheduler).Subscribe(change =>
      {
        if (!change.IsActive) displayInactiveSubscriptionView.Show();
      }).DisposeLaterBy(disposables);
    }

    private void PublishEvent(object message)
    {
      if (CanPublishStatistics) events.Publish(message);
    }

    public bool ShowOnboardingQuickyIfNeeded()
    {
      // Returns false and changes nothing while no onboarding is queued. With
      // dna2839.ShowQuickyOnboardingOnlyWhenVisible set and the window hidden, the flag stays set
      // so a later call can still show it.
      if (!dialogConfigurationHandling.WantsToShowQuickyOnboarding) return false;
      if (dna2839.ShowQuickyOnboardingOnlyWhenVisible && !MainWindowStateViewModel.IsVisible) return false;

      // Enabling the quicky, marking the onboarding as shown and clearing the queue flag before
      // Display stops it from being shown twice and stops the constructor check from queuing it
      // again.
      userPreferencesHandling.IsQuickyEnabled = true;
      dialogConfigurationHandling.HasQuickyOnboardingBeenShown = true;
      dialogConfigurationHandling.WantsToShowQuickyOnboarding = false;
      displayOnboardingQuicky.Display();
      return true;
    }

    private static readonly double shrinkTabsThreshold = 650;
    private void UpdateTabHeaders()
    {
      // Full titles need a width strictly above 650 or a maximized window, so a normal window
      // exactly 650 wide gets the short texts. The saved translations title has no short resource
      // and is cut with LimitLength(7) instead.
      DocumentTranslatorTabTitle = MainWindowStateViewModel.Width > shrinkTabsThreshold || MainWindowStateViewModel.WindowState == WindowStateViewModel.Maximized ?
                            Texts.main_window_tab_doc_trans_files :
                            Texts.main_window_tab_doc_trans_files_short;
      TranslatorTabTitle = MainWindowStateViewModel.Width > shrinkTabsThreshold || MainWindowStateViewModel.WindowState == WindowStateViewModel.Maximized ?
                            Texts.main_window_tab_translator :
                            Texts.main_window_tab_translator_short;
      SavedTranslationsTabTitle = MainWindowStateViewModel.Width > shrinkTabsThreshold || MainWindowStateViewModel.WindowState == WindowStateViewModel.Maximized ?
                            Texts.saved_translations_title :
                            Texts.saved_translations_title.LimitLength(7);
    }

    public void PublishClosedStatistic() => PublishEvent(new ClosedStatistic());
    public void PublishOpenedByDocumentStatistic() => PublishEvent(new OpenedStatistic { Mode = OpenMode.Documents });

    private void SetTitle(IUser user)
    {
      var loginIndication = user.IsLoggedIn ? Texts.deepl_pro_title : Texts.deepl;
      // A blank server name or "live" in any case, such as "LIVE", adds nothing. Any other name
      // adds a suffix naming the server and whether the settings are custom.
      var serverString = string.IsNullOrWhiteSpace(settings.Server) || string.Equals("live", settings.Server, StringComparison.OrdinalIgnoreCase) ? "" : $" Environment: \"{settings.Server}\" ({(settings is ICustomSettings ? "Custom" : "Original")})";
      // Fills titleFormat with the login text and the server suffix. When the hidden menu is
      // available, it also adds an installer marker chosen by IsZeroInstall.
      Title = string.Format(titleFormat, loginIndication, serverString, hiddenMenuAvailable.IsHiddenMenuAvailable ? (installerViewModel.IsZeroInstall ? " 0install" : " squirrel") : "");
    }

    private static readonly string titleFormat = "{0} {1}{2}";

    /// <summary>
    /// Releases every subscription taken in the constructor.
    /// </summary>
    public void Dispose() => disposables.Dispose();

    /// <summary>
    /// Forwards user activity to the session manager.
    /// </summary>
    public void SignalActivity() => sessionManager.Signal();

    private async Task<PdfTextDetectionResult> ProcessPdfFileAsync(string pdfFile)
    {
      // A new request cancels and disposes the previous source, so an older run still in progress
      // sees its token cancelled and the progress view's cancel action reaches only the newest
      // one.
      if (pdfProcessingCancellationTokenSource != null)
      {
        pdfProcessingCancellationTokenSource.Cancel();
        pdfProcessingCancellationTokenSource.Dispose();
      }
      pdfProcessingCancellationTokenSource = new CancellationTokenSource();
      try
      {
        ShowPdfProgress(pdfFile);

        var cancellationToken = pdfProcessingCancellationTokenSource.Token;
        var result = await pdfTextDetector.DetectTextFromPdfAsync(pdfFile, userPreferencesHandling.ScreenCaptureLanguages, cancellationToken);
        // A result that arrives after cancellation becomes a Cancelled result rather than a
        // success.
        cancellationToken.ThrowIfCancellationRequested();
        return result;
      }
      catch (Exception ex)
      {
        // Cancellation yields a Cancelled result without logging, and the subscriber ignores it.
        // Other exceptions are logged and become Failed, which shows a notification.
        if (ex is OperationCanceledException) return PdfTextDetectionResult.Cancelled(pdfFile);
        logger.Error("Could not process pdf file: {Exception}", ex);
        return PdfTextDetectionResult.Failed(pdfFile);
      }
      finally
      {
        // Closes the progress view after success, failure and cancellation alike.
        HidePdfProgress();
      }
    }

    private IProgressView progressView;

    private void ShowPdfProgress(string pdfFilename)
    {
      var progressMessage = string.Format(Texts.ocr_pdf_process, Path.GetFileName(pdfFilename));

      // An open view is reused by updating its message, so overlapping requests share one view.
      if (progressView != null)
      {
        progressView.Message = progressMessage;
      }
      else
      {
        // The cancel action reads the field when it is invoked, so it cancels whichever source is
        // current at that moment.
        progressView = displayProgressView.Show(progressMessage, () => pdfProcessingCancellationTokenSource?.Cancel());
      }
    }

    private void HidePdfProgress()
    {
      progressView?.Close();
      // Clearing the field makes the next ShowPdfProgress open a fresh view.
      progressView = null;
    }
  }
}
