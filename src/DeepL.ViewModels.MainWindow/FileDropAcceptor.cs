/*
 * Filters and forwards file drops for the main window: SelectFilesToAccept keeps only supported
 * files, and AcceptDrop publishes the accepted paths as one FileDropped event.
 */
using System.Collections.Generic;
using System.Linq;
using DeepL.Models.Account;
using DeepL.Models.DocumentTranslation;
using DeepL.Models.Messages;
using DeepL.Utilities.Events;

namespace DeepL.ViewModels.MainWindow
{
  class FileDropAcceptor : IFileDropAcceptor
  {
    private readonly ISupportedFileExtensions supportedFileExtensions;
    private readonly IEventPublisher eventPublisher;
    private readonly ILoginFacade loginFacade;

    public FileDropAcceptor(ISupportedFileExtensions supportedFileExtensions, IEventPublisher eventPublisher, ILoginFacade loginFacade)
    {
      this.supportedFileExtensions = supportedFileExtensions;
      this.eventPublisher = eventPublisher;
      this.loginFacade = loginFacade;
    }

    /// <summary>
    /// An inactive current user gets an empty result for any drop; otherwise each path is checked
    /// together with the user's logged-in state, so which files pass can differ by login.
    /// </summary>
    public IEnumerable<string> SelectFilesToAccept(IEnumerable<string> filesToDrop) =>
      !loginFacade.CurrentUser.IsActive ? Enumerable.Empty<string>() : filesToDrop.Where(file => supportedFileExtensions.IsFileSupported(file, loginFacade.CurrentUser.IsLoggedIn));

    public void AcceptDrop(IEnumerable<string> files) => eventPublisher.Publish(new FileDropped(files.ToArray()));
  }
}
