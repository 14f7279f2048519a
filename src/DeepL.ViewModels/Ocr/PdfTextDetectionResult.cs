using System;
using System.Collections.Generic;

namespace DeepL.ViewModels.Ocr
{
  public class PdfTextDetectionResult
  {
    private PdfTextDetectionResult(string pdfFile, bool isSuccess, bool isCancelled, IReadOnlyList<string> texts, int pageCount, IReadOnlyList<string> usedLanguages)
    {
      PdfFile = pdfFile;
      IsSuccess = isSuccess;
      IsCancelled = isCancelled;
      Texts = texts;
      PageCount = pageCount;
      UsedLanguages = usedLanguages;
    }

    public string PdfFile { get; }
    public bool IsSuccess { get; }
    public bool IsCancelled { get; }
    public IReadOnlyList<string> Texts { get; }
    public int PageCount { get; }
    public IReadOnlyList<string> UsedLanguages { get; }

    public static PdfTextDetectionResult Succeeded(string pdfFile, IReadOnlyList<string> texts, int pageCount, IReadOnlyList<string> usedLanguages) =>
      new PdfTextDetectionResult(pdfFile, true, false, texts, pageCount, usedLanguages);

    public static PdfTextDetectionResult Cancelled(string pdfFile) => new PdfTextDetectionResult(pdfFile, false, true, Array.Empty<string>(), 0, Array.Empty<string>());

    public static PdfTextDetectionResult Failed(string pdfFile) => new PdfTextDetectionResult(pdfFile, false, false, Array.Empty<string>(), 0, Array.Empty<string>());
  }
}
