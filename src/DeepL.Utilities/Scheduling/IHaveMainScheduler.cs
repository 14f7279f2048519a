using System.Reactive.Concurrency;

namespace DeepL.Utilities.Scheduling
{
  /// <summary>
  /// The scheduler that view model work runs on.
  /// </summary>
  public interface IHaveMainScheduler
  {
    IScheduler MainScheduler { get; }
  }
}
