/*
 * Statistic recording how the app was opened, in Mode.
 */
namespace DeepL.Models.Statistics.Domain
{
  public class OpenedStatistic
  {
    public OpenMode Mode { get; set; }
  }
}
