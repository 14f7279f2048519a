/*
 * Outcome of reading a PDF. The private init setters leave the three factories as the only way to
 * build one, so each result is exactly one of success, cancellation or failure.
 */
using System.Collections.Generic;

namespace DeepL.ViewModels.Ocr
{
  public class PdfTextDetectionResult
  {
    public string PdfFile { get; private init; }
    public bool IsSuccess { get; private init; }
    public bool IsCancelled { get; private init; }
    public IReadOnlyList<string> Texts { get; private init; }
    public int PageCount { get; private init; }
    public IReadOnlyList<string> UsedLanguages { get; private init; }

    /// <summary>
    /// The only factory that sets Texts, PageCount and UsedLanguages.
    /// </summary>
    public static PdfTextDetectionResult Succeeded(string pdfFile, IReadOnlyList<string> texts, int pageCount, IReadOnlyList<string> usedLanguages) =>
      new PdfTextDetectionResult { PdfFile = pdfFile, IsSuccess = true, Texts = texts, PageCount = pageCount, UsedLanguages = usedLanguages };

    /// <summary>
    /// IsSuccess stays false; the texts stay null and PageCount stays 0.
    /// </summary>
    public static PdfTextDetectionResult Cancelled(string pdfFile) => new PdfTextDetectionResult { PdfFile = pdfFile, IsCancelled = true };

    /// <summary>
    /// Both flags stay false, which is how a failure is told apart from a cancellation; the texts
    /// stay null.
    /// </summary>
    public static PdfTextDetectionResult Failed(string pdfFile) => new PdfTextDetectionResult { PdfFile = pdfFile };
  }
}
