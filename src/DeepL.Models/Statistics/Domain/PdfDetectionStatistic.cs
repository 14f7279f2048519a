/*
 * Statistic about one PDF text detection: text length, page count and languages used, all fixed at
 * construction. The tests expect TextLength 7 for the texts "one" and "two" joined by a newline.
 */
using System.Collections.Generic;

namespace DeepL.Models.Statistics.Domain
{
  public class PdfDetectionStatistic
  {
    public PdfDetectionStatistic(int textLength, int pageCount, IReadOnlyList<string> usedLanguages)
    {
      TextLength = textLength;
      PageCount = pageCount;
      UsedLanguages = usedLanguages;
    }

    public int TextLength { get; }
    public int PageCount { get; }
    public IReadOnlyList<string> UsedLanguages { get; }
  }
}
