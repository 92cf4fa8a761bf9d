using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using InDesignServer.StandIn;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace PdfNormalizer.Tests
{
    /// <summary>
    /// Each Pdf2Pdf job on the InDesign Server stand-in, read back from the saved document.
    /// </summary>
    public class Pdf2PdfTests : IDisposable
    {
        /// <summary>
        /// A folder of this test's own.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "PdfNormalizer.Tests", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A configuration name of this test's own.
        /// </summary>
        private readonly string _configuration = "tests_" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Make the test's folder.
        /// </summary>
        public Pdf2PdfTests()
        {
            // xUnit builds a new instance for every test, so each test gets a fresh folder;
            // CreateDirectory also creates the shared "PdfNormalizer.Tests" parent if it is
            // absent.
            Directory.CreateDirectory(_folder);
        }

        /// <summary>
        /// Remove the test's folder.
        /// </summary>
        public void Dispose()
        {
            // The recursive flag removes the generated PDFs and the "saved" subfolder together
            // with the test folder.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Write a PDF with PdfPig, one page for each width and height given in millimetres.
        /// </summary>
        private string Pdf(string name, params double[] widthsAndHeights)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            // Values are read in width/height pairs, so an odd count makes the last i + 1 index
            // past the end and throws IndexOutOfRangeException.
            for (int i = 0; i < widthsAndHeights.Length; i += 2)
            {
                // Millimetres become PDF points at 72 points per inch and 25.4 mm per inch, so 127
                // mm gives 360 pt and 254 mm gives 720 pt.
                builder.AddPage(widthsAndHeights[i] * 72 / 25.4, widthsAndHeights[i + 1] * 72 / 25.4);
            }
            string fileName = Path.Combine(_folder, name);
            // Build returns the whole PDF as bytes, and a file of the same name is overwritten.
            File.WriteAllBytes(fileName, builder.Build());
            return fileName;
        }

        /// <summary>
        /// Start the stand-in under this test's configuration and connect to it.
        /// </summary>
        private Pdf2Pdf Connect()
        {
            Server.Start(_configuration);
            return new Pdf2Pdf(_configuration);
        }

        /// <summary>
        /// Save a document with CloseDocument into a new folder and read the file back.
        /// </summary>
        private string[] Save(Pdf2Pdf pdf2Pdf, InDesignServer.Document document)
        {
            // Every Save writes to the same path, so a later save overwrites an earlier one; the
            // LoadDocument test reopens the file by this path.
            string fileName = Path.Combine(_folder, "saved", "document.txt");
            pdf2Pdf.CloseDocument(document, true, fileName);
            return File.ReadAllLines(fileName);
        }

        /// <summary>
        /// A field of a saved line.
        /// </summary>
        private static string Field(string line, string key)
        {
            // Matching on key plus "=" keeps "page" from matching "pageWidth=…"; for
            // "pageWidth=127" it returns "127", and a missing key makes First throw
            // InvalidOperationException.
            return line.Split('\t').First(field => field.StartsWith(key + "=")).Substring(key.Length + 1);
        }

        /// <summary>
        /// The saved document's page size in millimetres, as "width x height".
        /// </summary>
        private static string PageSize(string[] saved)
        {
            // Only the first saved line, the document line, is read; widths 127 and 254 give
            // "127x254".
            return string.Format("{0}x{1}", Field(saved[0], "pageWidth"), Field(saved[0], "pageHeight"));
        }

        /// <summary>
        /// The saved document's pages, each as its placed PDFs: "file#page@left,top".
        /// </summary>
        private static List<string> Pages(string[] saved)
        {
            List<string> pages = new List<string>();
            foreach (string line in saved)
            {
                // Each "page" line starts an empty entry, so a page with no placed PDF stays "",
                // which the blank-page assertions rely on.
                if (line.StartsWith("page\t"))
                {
                    pages.Add("");
                }
                else if (line.StartsWith("pdf\t"))
                {
                    // Only the file name is kept, so the expected strings do not depend on the
                    // temporary folder; for example, page 2 at left 0 and top 10 becomes
                    // "a.pdf#2@0,10".
                    string pdf = string.Format("{0}#{1}@{2},{3}", Path.GetFileName(Field(line, "file")), Field(line, "page"), Field(line, "left"), Field(line, "top"));
                    // The space join and Trim keep the first PDF on a page free of a leading
                    // space; a "pdf" line before any "page" line would index -1 and throw
                    // ArgumentOutOfRangeException.
                    pages[pages.Count - 1] = (pages[pages.Count - 1] + " " + pdf).Trim();
                }
            }
            return pages;
        }

        [Fact]
        public void Connect_BindsOnFirstUse_RetriesAfterAnUnservedConfiguration_AndDisposeKeepsTheServer()
        {
            string pdf = Pdf("a.pdf", 127, 254);
            using (Pdf2Pdf pdf2Pdf = new Pdf2Pdf(_configuration))
            {
                // The preset name is readable before any server runs under this configuration.
                Assert.Equal("[PdfNormalizer]", pdf2Pdf.PdfPresetName);
                // Nothing serves the configuration yet, so the first import fails with
                // COMException.
                Assert.Throws<COMException>(() => pdf2Pdf.ImportFromPdf(pdf));
                // After the server starts, the same instance retries and imports, so the earlier
                // failure left it usable.
                Server.Start(_configuration);
                Assert.Equal(new[] { "a.pdf#1@0,0" }, Pages(Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(pdf))));
            }
            // A second instance still imports after the first was disposed, showing that Dispose
            // left the server running.
            using (Pdf2Pdf pdf2Pdf = new Pdf2Pdf(_configuration))
            {
                Assert.NotNull(pdf2Pdf.ImportFromPdf(pdf));
            }
        }

        [Fact]
        public void LoadDocument_CloseDocument_SavesInPlace_AndNeverSavesACopy()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                string fileName = Path.Combine(_folder, "saved", "document.txt");
                // This gives the reload steps below an existing saved file at the fixed path.
                Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(Pdf("a.pdf", 127, 254)));

                // With the copy flag set, the changed start page is not written back and the file
                // keeps "1".
                InDesignServer.Document copy = pdf2Pdf.LoadDocument(fileName, true);
                copy.DocumentPreferences.StartPageNumber = 5;
                pdf2Pdf.CloseDocument(copy, true);
                Assert.Equal("1", Field(File.ReadAllLines(fileName)[0], "startPageNumber"));

                // Loaded without the flag, the document saves back to its own file, and its placed
                // PDF survives the round trip.
                InDesignServer.Document original = pdf2Pdf.LoadDocument(fileName);
                original.DocumentPreferences.StartPageNumber = 5;
                pdf2Pdf.CloseDocument(original, true);
                string[] saved = File.ReadAllLines(fileName);
                Assert.Equal("5", Field(saved[0], "startPageNumber"));
                Assert.Equal(new[] { "a.pdf#1@0,0" }, Pages(saved));
            }
        }

        [Fact]
        public void SetPreferences_ThenRollBackPreferencesThroughDynamic_RestoresUnitsOriginAndZeroPoint()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                dynamic application = Server.Start(_configuration);
                InDesignServer.Document document = application.Documents.Add(Missing.Value);
                // A nonzero zero point lets the test see it reset to 0,0 and later restored to
                // 5,5.
                document.ZeroPoint = new object[] { 5, 5 };

                // The returned PreferencesDocument holds the prior settings; meanwhile the page
                // width is 210 mm to two decimals, the ruler origin is the page origin, and the
                // zero point is 0,0.
                PreferencesDocument preferences = pdf2Pdf.SetPreferences(document);
                Assert.Equal(210.0, (double)document.DocumentPreferences.PageWidth, 2);
                Assert.Equal("idPageOrigin", ((dynamic)document.ViewPreferences).RulerOrigin.ToString());
                Assert.Equal(new object[] { 0, 0 }, (object[])document.ZeroPoint);

                // The restored values are checked in the saved file rather than on the live
                // object, so they must reach what CloseDocument writes.
                pdf2Pdf.RollBackPreferences((dynamic)document, preferences);
                string[] saved = Save(pdf2Pdf, document);
                Assert.Equal("idPoints", Field(saved[0], "horizontalUnits"));
                Assert.Equal("idPoints", Field(saved[0], "verticalUnits"));
                Assert.Equal("idSpreadOrigin", Field(saved[0], "rulerOrigin"));
                Assert.Equal("5;5", Field(saved[0], "zeroPoint"));
            }
        }

        [Fact]
        public void CreateDoublePagesPdf_PutsPage1Alone_ThenTwoPdfPagesSideBySide()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                // A 254 mm square page holds two 127 mm-wide PDF pages side by side.
                pdf2Pdf.ImportParameter.PageWidth = "254";
                pdf2Pdf.ImportParameter.PageHeight = "254";
                pdf2Pdf.ImportParameter.NbPage = 3;
                string pdf = Pdf("a.pdf", 127, 254, 127, 254, 127, 254);
                string[] saved = Save(pdf2Pdf, pdf2Pdf.CreateDoublePagesPdf(pdf));
                Assert.Equal("254x254", PageSize(saved));
                // PDF page 1 sits alone at left 128 on the first page, then pages 2 and 3 share
                // the second page at left 0 and 128.
                Assert.Equal(new[] { "a.pdf#1@128,0", "a.pdf#2@0,0 a.pdf#3@128,0" }, Pages(saved));
                // A width in decimals places the odd pages as its whole millimetres do.
                pdf2Pdf.ImportParameter.PageWidth = "254.5";
                // The second run is compared with the first run's page strings.
                Assert.Equal(Pages(saved), Pages(Save(pdf2Pdf, pdf2Pdf.CreateDoublePagesPdf(pdf))));
            }
        }

        [Fact]
        public void ImportFromPdf_OnePdf_PlacesNbPagePagesFromStartPage_AtTopAndLeft_OnPagesOfThePdfSize()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                // With NbPage 2 from StartPage 2, a three-page PDF yields its pages 2 and 3, each
                // moved down to top 10 while left stays 0.
                pdf2Pdf.ImportParameter.NbPage = 2;
                pdf2Pdf.ImportParameter.StartPage = 2;
                pdf2Pdf.ImportParameter.Top = "10";
                string[] saved = Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(Pdf("a.pdf", 127, 254, 127, 254, 127, 254)));
                // No page size is set, so the document takes the PDF's 127 by 254 mm size.
                Assert.Equal("127x254", PageSize(saved));
                Assert.Equal(new[] { "a.pdf#2@0,10", "a.pdf#3@0,10" }, Pages(saved));
            }
        }

        [Fact]
        public void ImportFromPdf_Tuples_PlacesTheFirstNPagesOfEachFile_OnPagesOfTheFirstPdfSize()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                // Each tuple's number is how many leading pages of that file are placed.
                List<Tuple<string, int>> pdfList = new List<Tuple<string, int>>
                {
                    Tuple.Create(Pdf("a.pdf", 127, 254, 127, 254), 2),
                    Tuple.Create(Pdf("b.pdf", 254, 127), 1),
                };
                string[] saved = Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(pdfList));
                Assert.Equal("127x254", PageSize(saved));
                // The landscape b.pdf page lands on a page of a.pdf's portrait size.
                Assert.Equal(new[] { "a.pdf#1@0,0", "a.pdf#2@0,0", "b.pdf#1@0,0" }, Pages(saved));
            }
        }

        [Fact]
        public void ImportFromPdf_Files_PlacesPage1OfEachFile_OnPagesOfTheFirstPdfSize()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                // a.pdf has two pages, but only its page 1 is placed.
                string[] saved = Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(new[] { Pdf("a.pdf", 127, 254, 254, 254), Pdf("b.pdf", 254, 127) }));
                Assert.Equal("127x254", PageSize(saved));
                Assert.Equal(new[] { "a.pdf#1@0,0", "b.pdf#1@0,0" }, Pages(saved));
            }
        }

        [Fact]
        public void ImportFromPdf_Groups_WithFacingPages_StartsEachLaterGroupOnItsOwnSpreadAndSection()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                pdf2Pdf.ImportParameter.FacingPage = true;
                List<string[]> pdfList = new List<string[]>
                {
                    new[] { Pdf("a.pdf", 127, 254), Pdf("b.pdf", 127, 254) },
                    new[] { Pdf("c.pdf", 254, 127) },
                };
                string[] saved = Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(pdfList));
                Assert.Equal("127x254", PageSize(saved));
                Assert.Equal(new[] { "a.pdf#1@0,0", "b.pdf#1@0,0", "c.pdf#1@0,0" }, Pages(saved));
                // The first group opens a section at page 1 with fresh numbering; the second group
                // starts a section at page 3 that continues the numbering.
                Assert.Equal(new[] { "section\tpageStart=1\tcontinueNumbering=False", "section\tpageStart=3\tcontinueNumbering=True" }, saved.Where(line => line.StartsWith("section\t")));
            }
        }

        [Fact]
        public void ImportFromPdf_APdfThatCantBePlaced_IsSkipped_OrFailsTheImportWithExitOnError()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                // The second path is never written, so it cannot be placed.
                string[] files = { Pdf("a.pdf", 127, 254), Path.Combine(_folder, "missing.pdf") };
                // By default the missing file is skipped, and its page stays blank.
                Assert.Equal(new[] { "a.pdf#1@0,0", "" }, Pages(Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(files))));
                // Passing true as the second argument turns the same failure into a COMException.
                Assert.Throws<COMException>(() => pdf2Pdf.ImportFromPdf(files, true));
            }
        }

        [Fact]
        public void ImportFromPdf_OnePdf_APdfPageWiderThanThePage_CoversTheNextPage()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                pdf2Pdf.ImportParameter.PageWidth = "127";
                pdf2Pdf.ImportParameter.PageHeight = "254";
                pdf2Pdf.ImportParameter.NbPage = 2;
                // The 254 mm-wide first PDF page covers the second page on a 127 mm layout, so PDF
                // page 2 goes to the third page and the middle page stays blank.
                string[] saved = Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(Pdf("a.pdf", 254, 254, 127, 254)));
                Assert.Equal(new[] { "a.pdf#1@0,0", "", "a.pdf#2@0,0" }, Pages(saved));
            }
        }

        [Fact]
        public void ImportFromPdf_NoFiles_GivesTheNewDocumentsBlankPage()
        {
            using (Pdf2Pdf pdf2Pdf = Connect())
            {
                // An empty list places nothing, leaving exactly one blank page.
                Assert.Equal(new[] { "" }, Pages(Save(pdf2Pdf, pdf2Pdf.ImportFromPdf(new string[0]))));
            }
        }
    }
}
