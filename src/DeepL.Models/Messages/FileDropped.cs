/*
 * Message with the paths of an accepted drop; Files is the array passed in.
 */
using System.Collections.Generic;

namespace DeepL.Models.Messages
{
  public class FileDropped
  {
    public FileDropped(string[] files)
    {
      Files = files;
    }

    public IReadOnlyList<string> Files { get; }
  }
}
