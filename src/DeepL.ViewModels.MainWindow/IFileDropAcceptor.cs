/*
 * Filters dropped paths to the accepted ones, then publishes the accepted set.
 */
using System.Collections.Generic;

namespace DeepL.ViewModels.MainWindow
{
  public interface IFileDropAcceptor
  {
    IEnumerable<string> SelectFilesToAccept(IEnumerable<string> filesToDrop);
    void AcceptDrop(IEnumerable<string> files);
  }
}
