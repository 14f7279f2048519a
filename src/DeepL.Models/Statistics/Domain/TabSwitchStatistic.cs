/*
 * Statistic naming the tab switched to; Tab uses Text for the translator tab.
 */
namespace DeepL.Models.Statistics.Domain
{
  public class TabSwitchStatistic
  {
    public enum Tab
    {
      Text,
      Documents,
      SavedTranslations
    }

    public TabSwitchStatistic(Tab toTab)
    {
      ToTab = toTab;
    }

    public Tab ToTab { get; }
  }
}
