/*
 * Carries no data; the tests count its publications on close.
 */
namespace DeepL.Models.Statistics.Domain
{
  public class ClosedStatistic
  {
  }
}
