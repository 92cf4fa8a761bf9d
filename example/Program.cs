using System;
using System.IO;
using System.Linq;
using PdfNormalizer;

namespace Example
{
    /// <summary>
    /// Imports PDF files, page 1 of each, into one document on the InDesign Server stand-in and saves it.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Usage: Example OUTPUT PDF...
        /// </summary>
        /// <param name="args">The document to save, then the PDF files</param>
        /// <returns>0 once saved, 1 for missing arguments</returns>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: Example OUTPUT PDF...");
                return 1;
            }
            string outputPath = Path.GetFullPath(args[0]);
            string[] pdfFiles = args.Skip(1).Select(Path.GetFullPath).ToArray();

            InDesignServer.StandIn.Server.Start();
            using (Pdf2Pdf pdf2Pdf = new Pdf2Pdf())
            {
                InDesignServer.Document document = pdf2Pdf.ImportFromPdf(pdfFiles);
                pdf2Pdf.CloseDocument(document, true, outputPath);
            }
            Console.WriteLine(File.ReadAllText(outputPath));
            return 0;
        }
    }
}
