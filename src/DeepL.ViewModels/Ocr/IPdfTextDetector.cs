/*
 * Reads text from a PDF in the given languages; it can be cancelled through the token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DeepL.ViewModels.Ocr
{
  public interface IPdfTextDetector
  {
    Task<PdfTextDetectionResult> DetectTextFromPdfAsync(string pdfFile, IReadOnlyList<string> languages, CancellationToken cancellationToken);
  }
}
