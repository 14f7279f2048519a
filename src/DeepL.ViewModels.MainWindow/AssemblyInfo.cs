using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo(@"UnitTests")]

namespace DeepL.ViewModels.MainWindow
{
  internal class AssemblyInfo
  {
  }
}
