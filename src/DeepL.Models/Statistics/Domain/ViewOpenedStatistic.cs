/*
 * Statistic naming the view that was opened, fixed at construction.
 */
namespace DeepL.Models.Statistics.Domain
{
  public class ViewOpenedStatistic
  {
    public ViewOpenedStatistic(ViewOpenedKind kind)
    {
      Kind = kind;
    }

    public ViewOpenedKind Kind { get; }
  }
}
