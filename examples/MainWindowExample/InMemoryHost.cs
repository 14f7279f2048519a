// The app's services for the example, in memory: display services print what they are asked to show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DeepL.Models.Account;
using DeepL.Models.DocumentTranslation;
using DeepL.Models.OptionsHandling;
using DeepL.Models.Session;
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
using DeepL.ViewModels.Notifications;
using DeepL.ViewModels.Ocr;
using DeepL.ViewModels.Onboarding.Display;
using DeepL.ViewModels.SavedTranslations;
using DeepL.ViewModels.SavedTranslations.Display;
using DeepL.ViewModels.Settings;
using DeepL.ViewModels.Translator;

namespace MainWindowExample
{
  /// <summary>
  /// One object stands in for every service the main window needs; Program registers it as a single
  /// instance under all these interfaces, so a message published through one interface reaches
  /// observers obtained through another.
  /// </summary>
  class InMemoryHost : IEventAggregator, ILoginFacade, IUser, IWindowConfigurationHandling, IDialogConfigurationHandling, IUserPreferencesHandling, ISettings,
    IDna3000, IDna3240, IDna2839, IInstallerViewModel, ISessionManager, IHaveMainScheduler, ILogger, IDisplayProgressView, IProgressView, IDisplayInactiveSubscriptionView,
    IDisplayOnboardingQuicky, IHiddenMenuAvailable, ISupportedFileExtensions, IPdfTextDetector, ITranslatorBridge, ISavedTranslationsViewModel,
    IObserveDisplaySavedTranslations, INotificationsViewModel, IMainWindowViewModelContext
  {
    /// <summary>
    /// Shared by Publish and Observe. A plain Subject replays nothing, so a subscriber sees only
    /// messages published after it subscribed, and it gets them synchronously on the publishing
    /// thread.
    /// </summary>
    private readonly Subject<object> messages = new Subject<object>();
    /// <summary>
    /// Matched exactly against Path.GetExtension, so the dot is included and case matters:
    /// "report.DOCX" is rejected.
    /// </summary>
    private static readonly string[] supportedExtensions = { ".docx", ".pptx", ".pdf" };

    public void Publish(object message) => messages.OnNext(message);
    /// <summary>
    /// OfType lets through only messages assignable to T, so Observe&lt;object&gt;() sees every
    /// message.
    /// </summary>
    public IObservable<T> Observe<T>() => messages.OfType<T>();

    /// <summary>
    /// The host is its own user, always logged in and active, and ObserveUserChanges never emits,
    /// so that user never changes.
    /// </summary>
    public IUser CurrentUser => this;
    public IObservable<IUser> ObserveUserChanges => Observable.Never<IUser>();
    public void Initialize() { }
    public bool IsLoggedIn => true;
    public bool IsActive => true;

    /// <summary>
    /// The nullable getters stay null and LastWindowState stays Normal, so no window geometry is
    /// stored and the view model falls back to its defaults.
    /// </summary>
    public bool SetDefaultWindowSize { get; set; }
    public double? WindowWidth { get; }
    public double? WindowHeight { get; }
    public double? WindowLeft { get; }
    public double? WindowTop { get; }
    public MainWindowState LastWindowState { get; }

    public void SetPosition(MainWindowState windowState, double left, double top, double width, double height) =>
      Console.WriteLine($"Saved position: {windowState} at {left},{top}, {width}x{height}");

    public bool HasDocumentTranslationOnboardingBeenShown { get; set; }
    public bool WantsToShowQuickyOnboarding { get; set; }
    public bool HasQuickyOnboardingBeenShown { get; set; }
    public bool IsQuickyEnabled { get; set; }
    public IReadOnlyList<string> ScreenCaptureLanguages => new[] { "en" };
    public string Server => "live";

    public double DefaultWidth => 1000;
    public double DefaultHeight => 700;
    public bool ShowSmallerDefaultWindowSize => false;
    public bool ShowSavedTranslationsAsTab => true;
    public bool ShowQuickyOnboardingOnlyWhenVisible => true;
    public bool WasUpdated => false;
    public Version WasUpdatedToVersion => null;
    public bool IsZeroInstall => false;
    public bool IsHiddenMenuAvailable => false;
    /// <summary>
    /// Immediate runs scheduled work at once on the calling thread, so the example's steps complete
    /// in order before Main goes on.
    /// </summary>
    public IScheduler MainScheduler => Scheduler.Immediate;

    public void Signal() { }
    /// <summary>
    /// Only the template is printed; the property values are ignored.
    /// </summary>
    public void Error(string messageTemplate, params object[] propertyValues) => Console.WriteLine("Error: " + messageTemplate);

    public string Message { get; set; }
    /// <summary>
    /// Returns the host itself as the progress view, so Close and Message act on it; the cancel
    /// action is dropped.
    /// </summary>
    public IProgressView Show(string message, Action cancel)
    {
      Console.WriteLine("Progress: " + message);
      return this;
    }
    public void Close() { }
    public void Show() => Console.WriteLine("The subscription is inactive.");
    public void Display() => Console.WriteLine("Quicky onboarding");

    /// <summary>
    /// isLoggedIn is ignored here; only the extension decides.
    /// </summary>
    public bool IsFileSupported(string file, bool isLoggedIn) => supportedExtensions.Contains(Path.GetExtension(file));
    /// <summary>
    /// Every PDF detection fails: Failed sets only PdfFile, so IsSuccess and IsCancelled are both
    /// false.
    /// </summary>
    public Task<PdfTextDetectionResult> DetectTextFromPdfAsync(string pdfFile, IReadOnlyList<string> languages, CancellationToken cancellationToken) => Task.FromResult(PdfTextDetectionResult.Failed(pdfFile));
    public Task SetSourceTextAsync(string text) => Task.CompletedTask;
    public void SendOpenStatistic() { }
    /// <summary>
    /// Never emits, so no saved-translations display request reaches the view model.
    /// </summary>
    public IObservable<SavedTranslationsDisplayMode> ObserveDisplaySavedTranslationRequests => Observable.Never<SavedTranslationsDisplayMode>();
  }
}
