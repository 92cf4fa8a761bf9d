// Stand-in for InDesign Server: pages, spreads, sections, margins and placed PDFs. PDF pages are read
// with PdfPig for their size; nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Core;

namespace InDesignServer.StandIn
{
    /// <summary>
    /// The pages of a document or a spread, served as Pages.
    /// </summary>
    public class StandInPages
    {
        /// <summary>
        /// The document.
        /// </summary>
        private readonly StandInDocument _document;
        /// <summary>
        /// The pages.
        /// </summary>
        private readonly List<StandInPage> _pages;

        /// <summary>
        /// Pages of a document.
        /// </summary>
        /// <param name="document">The document</param>
        /// <param name="pages">The document's or the spread's pages</param>
        internal StandInPages(StandInDocument document, List<StandInPage> pages)
        {
            _document = document;
            _pages = pages;
        }

        /// <summary>
        /// The number of pages.
        /// </summary>
        public int Count { get { return _pages.Count; } }

        /// <summary>
        /// The page at a 1-based index.
        /// </summary>
        /// <param name="Index">The index, from 1</param>
        public StandInPage this[int Index] { get { return _pages[Index - 1]; } }

        /// <summary>
        /// Add a page at the end of the document.
        /// </summary>
        /// <param name="At">Not read</param>
        /// <param name="Reference">Not read</param>
        /// <returns>The page</returns>
        public StandInPage Add(object At, object Reference)
        {
            return _document.AddPage(null);
        }

        /// <summary>
        /// The last page.
        /// </summary>
        /// <returns>The page</returns>
        public StandInPage LastItem()
        {
            return _pages[_pages.Count - 1];
        }
    }

    /// <summary>
    /// A page, served as Page, of the document's page size, with the PDFs placed on it.
    /// </summary>
    public class StandInPage
    {
        /// <summary>
        /// The document.
        /// </summary>
        private readonly StandInDocument _document;
        /// <summary>
        /// The pages of the page's spread, or null.
        /// </summary>
        private readonly List<StandInPage> _spreadPages;

        /// <summary>
        /// A page of a document.
        /// </summary>
        /// <param name="document">The document</param>
        /// <param name="spreadPages">The pages of the page's spread, or null</param>
        internal StandInPage(StandInDocument document, List<StandInPage> spreadPages)
        {
            _document = document;
            _spreadPages = spreadPages;
            Placed = new List<StandInPdf>();
            MarginPreferences = new StandInMargins();
        }

        /// <summary>
        /// The PDFs placed on the page.
        /// </summary>
        internal List<StandInPdf> Placed { get; private set; }

        /// <summary>
        /// The page's margins.
        /// </summary>
        public StandInMargins MarginPreferences { get; private set; }

        /// <summary>
        /// The page's bounds from its own corner: top, left, bottom, right, in the current units.
        /// </summary>
        public object Bounds
        {
            get { return new object[] { 0.0, 0.0, _document.PageHeight, _document.PageWidth }; }
        }

        /// <summary>
        /// Place a PDF page: the page number and box come from the application's PDFPlacePreferences.
        /// </summary>
        /// <param name="FileName">The PDF file</param>
        /// <param name="PlacePoint">Not read</param>
        /// <param name="DestinationLayer">Not read</param>
        /// <param name="ShowingOptions">Not read</param>
        /// <param name="Autoflowing">Not read</param>
        /// <param name="WithProperties">Not read</param>
        /// <returns>An array holding the placed PDF, served as PDF, its top-left at the page's</returns>
        public object Place(object FileName, object PlacePoint, object DestinationLayer, bool ShowingOptions, object Autoflowing, object WithProperties)
        {
            string fileName = (string)FileName;
            if (!File.Exists(fileName))
            {
                throw new COMException(string.Format("The file '{0}' does not exist", fileName), unchecked((int)0x80070002));
            }
            StandInApplication preferences = _document.Application;
            using (PdfDocument pdfDocument = PdfDocument.Open(fileName))
            {
                if (preferences.PageNumber < 1 || preferences.PageNumber > pdfDocument.NumberOfPages)
                {
                    throw new COMException(string.Format("'{0}' has no page {1}", fileName, preferences.PageNumber), unchecked((int)0x80070057));
                }
                UglyToad.PdfPig.Content.Page pdfPage = pdfDocument.GetPage(preferences.PageNumber);
                PdfRectangle box = preferences.PDFCrop == "idCropMedia" ? pdfPage.MediaBox.Bounds : pdfPage.CropBox.Bounds;
                StandInPdf pdf = new StandInPdf(_document, fileName, preferences.PageNumber, preferences.PDFCrop, box.Width, box.Height);
                Placed.Add(pdf);
                return new object[] { Dispatch.Wrap("PDF", pdf) };
            }
        }

        /// <summary>
        /// Remove the page from the document and its spread.
        /// </summary>
        public void Delete()
        {
            _document.AllPages.Remove(this);
            if (_spreadPages != null)
            {
                _spreadPages.Remove(this);
            }
        }
    }

    /// <summary>
    /// A placed PDF page, served as PDF; its position is measured from its page's corner.
    /// </summary>
    public class StandInPdf
    {
        /// <summary>
        /// The document.
        /// </summary>
        private readonly StandInDocument _document;

        /// <summary>
        /// A placed PDF page at its page's corner.
        /// </summary>
        /// <param name="document">The document</param>
        /// <param name="file">The PDF file</param>
        /// <param name="pageNumber">The PDF page</param>
        /// <param name="box">The box placed</param>
        /// <param name="width">The width in points</param>
        /// <param name="height">The height in points</param>
        internal StandInPdf(StandInDocument document, string file, int pageNumber, string box, double width, double height)
        {
            _document = document;
            File = file;
            PageNumber = pageNumber;
            Box = box;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// The PDF file.
        /// </summary>
        internal string File { get; private set; }

        /// <summary>
        /// The PDF page.
        /// </summary>
        internal int PageNumber { get; private set; }

        /// <summary>
        /// The box placed, an idPDFCrop name.
        /// </summary>
        internal string Box { get; private set; }

        /// <summary>
        /// The width in points.
        /// </summary>
        internal double Width { get; private set; }

        /// <summary>
        /// The height in points.
        /// </summary>
        internal double Height { get; private set; }

        /// <summary>
        /// The left in points.
        /// </summary>
        internal double Left { get; set; }

        /// <summary>
        /// The top in points.
        /// </summary>
        internal double Top { get; set; }

        /// <summary>
        /// Top, left, bottom, right, in the current units.
        /// </summary>
        public object GeometricBounds
        {
            get
            {
                return new object[]
                {
                    _document.FromPoints(Top, false), _document.FromPoints(Left, true),
                    _document.FromPoints(Top + Height, false), _document.FromPoints(Left + Width, true),
                };
            }
        }

        /// <summary>
        /// Move to a position (left, top) in the current units.
        /// </summary>
        /// <param name="To">The new left and top</param>
        /// <param name="By">Not read: the library moves to a position</param>
        public void Move(object To, object By)
        {
            object[] to = (object[])To;
            Left = _document.ToPoints(to[0], true);
            Top = _document.ToPoints(to[1], false);
        }
    }

    /// <summary>
    /// Margins, served as MarginPreference: they keep what is set.
    /// </summary>
    public class StandInMargins
    {
        /// <summary>
        /// Top margin.
        /// </summary>
        public object Top { get; set; }

        /// <summary>
        /// Left margin.
        /// </summary>
        public object Left { get; set; }

        /// <summary>
        /// Bottom margin.
        /// </summary>
        public object Bottom { get; set; }

        /// <summary>
        /// Right margin.
        /// </summary>
        public object Right { get; set; }

        /// <summary>
        /// Number of columns.
        /// </summary>
        public int ColumnCount { get; set; }
    }

    /// <summary>
    /// The spreads of a document, served as Spreads.
    /// </summary>
    public class StandInSpreads
    {
        /// <summary>
        /// The document.
        /// </summary>
        private readonly StandInDocument _document;

        /// <summary>
        /// The spreads of a document.
        /// </summary>
        /// <param name="document">The document</param>
        internal StandInSpreads(StandInDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// Add a spread at the end: two new pages with facing pages, else one.
        /// </summary>
        /// <param name="At">Not read</param>
        /// <param name="Reference">Not read</param>
        /// <returns>The spread</returns>
        public StandInSpread Add(object At, object Reference)
        {
            StandInSpread spread = new StandInSpread(_document);
            for (int i = _document.FacingPages ? 2 : 1; i > 0; i--)
            {
                _document.AddPage(spread.SpreadPages);
            }
            return spread;
        }
    }

    /// <summary>
    /// A spread, served as Spread.
    /// </summary>
    public class StandInSpread
    {
        /// <summary>
        /// The document.
        /// </summary>
        private readonly StandInDocument _document;

        /// <summary>
        /// An empty spread.
        /// </summary>
        /// <param name="document">The document</param>
        internal StandInSpread(StandInDocument document)
        {
            _document = document;
            SpreadPages = new List<StandInPage>();
        }

        /// <summary>
        /// The spread's pages.
        /// </summary>
        internal List<StandInPage> SpreadPages { get; private set; }

        /// <summary>
        /// The spread's pages.
        /// </summary>
        public StandInPages Pages { get { return new StandInPages(_document, SpreadPages); } }
    }

    /// <summary>
    /// The sections of a document, served as Sections.
    /// </summary>
    public class StandInSections
    {
        /// <summary>
        /// The document.
        /// </summary>
        private readonly StandInDocument _document;

        /// <summary>
        /// The sections of a document.
        /// </summary>
        /// <param name="document">The document</param>
        internal StandInSections(StandInDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// Add a section.
        /// </summary>
        /// <param name="Reference">Not read</param>
        /// <returns>The section</returns>
        public StandInSection Add(object Reference)
        {
            StandInSection section = new StandInSection();
            _document.AllSections.Add(section);
            return section;
        }
    }

    /// <summary>
    /// A section, served as Section: it keeps its first page and ContinueNumbering.
    /// </summary>
    public class StandInSection
    {
        /// <summary>
        /// True when page numbers continue from the previous section.
        /// </summary>
        public bool ContinueNumbering { get; set; }

        /// <summary>
        /// The section's first page.
        /// </summary>
        public StandInPage PageStart { get; set; }
    }
}
