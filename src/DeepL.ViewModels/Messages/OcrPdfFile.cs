/*
 * Message asking for the text of one PDF to be read.
 */
namespace DeepL.ViewModels.Messages
{
  public class OcrPdfFile
  {
    public OcrPdfFile(string pdfFile)
    {
      PdfFile = pdfFile;
    }

    public string PdfFile { get; }
  }
}
