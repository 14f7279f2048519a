/*
 * Update facts: whether an update ran, the version it reached, and the install kind.
 */
using System;

namespace DeepL.ViewModels.Installer
{
  public interface IInstallerViewModel
  {
    bool WasUpdated { get; }
    Version WasUpdatedToVersion { get; }
    bool IsZeroInstall { get; }
  }
}
