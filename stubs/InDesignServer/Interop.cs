// Stand-in declarations for the part of InDesign Server's type library that src/InDesignServer/out.cs
// does not hold: only the interfaces, members and enums that PdfNormalizer calls, written from its
// calls. They carry no real GUIDs or DispIds; the stand-in server in this folder serves them.
namespace InDesignServer
{
    /// <summary>
    /// The InDesign Server application.
    /// </summary>
    public interface Application : _Application
    {
        /// <summary>
        /// Open a saved document, as itself or as a copy.
        /// </summary>
        Document Open(object From, idOpenOptions OpenOption);

        /// <summary>
        /// Close every document and stop the application.
        /// </summary>
        void Quit(idSaveOptions SaveOptions);
    }

    /// <summary>
    /// The open documents.
    /// </summary>
    public interface Documents
    {
        /// <summary>
        /// Create a new document.
        /// </summary>
        Document Add(object WithProperties);
    }

    /// <summary>
    /// A document.
    /// </summary>
    public interface Document
    {
        /// <summary>
        /// Close the document, saving it to SavingIn when SaveOptions is idYes.
        /// </summary>
        void Close(idSaveOptions SaveOptions, object SavingIn, object VersionComments, bool ForceSave);

        /// <summary>
        /// True when the document has been saved to a file.
        /// </summary>
        bool Saved { get; }

        /// <summary>
        /// The path of the document's file.
        /// </summary>
        object FullName { get; }

        /// <summary>
        /// Units and ruler origin.
        /// </summary>
        ViewPreference ViewPreferences { get; }

        /// <summary>
        /// The zero point, as an array of two numbers.
        /// </summary>
        object ZeroPoint { get; set; }

        /// <summary>
        /// Page size, facing pages and numbering.
        /// </summary>
        DocumentPreference DocumentPreferences { get; }

        /// <summary>
        /// The document's margins.
        /// </summary>
        MarginPreference MarginPreferences { get; }

        /// <summary>
        /// The document's pages.
        /// </summary>
        Pages Pages { get; }

        /// <summary>
        /// The document's spreads.
        /// </summary>
        Spreads Spreads { get; }

        /// <summary>
        /// The document's sections.
        /// </summary>
        Sections Sections { get; }
    }

    /// <summary>
    /// View preferences of a document.
    /// </summary>
    public interface ViewPreference
    {
        /// <summary>
        /// Units of horizontal lengths.
        /// </summary>
        idMeasurementUnits HorizontalMeasurementUnits { get; set; }

        /// <summary>
        /// Units of vertical lengths.
        /// </summary>
        idMeasurementUnits VerticalMeasurementUnits { get; set; }

        /// <summary>
        /// Where positions are measured from.
        /// </summary>
        idRulerOrigin RulerOrigin { get; set; }
    }

    /// <summary>
    /// Document preferences.
    /// </summary>
    public interface DocumentPreference
    {
        /// <summary>
        /// Page width, in the current units.
        /// </summary>
        object PageWidth { get; set; }

        /// <summary>
        /// Page height, in the current units.
        /// </summary>
        object PageHeight { get; set; }

        /// <summary>
        /// True for facing pages.
        /// </summary>
        bool FacingPages { get; set; }

        /// <summary>
        /// The number of the first page.
        /// </summary>
        int StartPageNumber { get; set; }

        /// <summary>
        /// True when added pages may move to other spreads.
        /// </summary>
        bool AllowPageShuffle { get; set; }

        /// <summary>
        /// True when shuffled pages keep their layout.
        /// </summary>
        bool PreserveLayoutWhenShuffling { get; set; }
    }

    /// <summary>
    /// Margin preferences of a document or a page.
    /// </summary>
    public interface MarginPreference
    {
        /// <summary>
        /// Top margin.
        /// </summary>
        object Top { get; set; }

        /// <summary>
        /// Left margin.
        /// </summary>
        object Left { get; set; }

        /// <summary>
        /// Bottom margin.
        /// </summary>
        object Bottom { get; set; }

        /// <summary>
        /// Right margin.
        /// </summary>
        object Right { get; set; }

        /// <summary>
        /// Number of columns.
        /// </summary>
        int ColumnCount { get; set; }
    }

    /// <summary>
    /// Application-wide preferences read when a PDF is placed.
    /// </summary>
    public interface PDFPlacePreference
    {
        /// <summary>
        /// The PDF page to place.
        /// </summary>
        int PageNumber { get; set; }

        /// <summary>
        /// The box of the PDF page to place.
        /// </summary>
        idPDFCrop PDFCrop { get; set; }
    }

    /// <summary>
    /// Pages of a document or a spread.
    /// </summary>
    public interface Pages
    {
        /// <summary>
        /// The number of pages.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The page at a 1-based index.
        /// </summary>
        Page this[int Index] { get; }

        /// <summary>
        /// Add a page.
        /// </summary>
        Page Add(idLocationOptions At, object Reference);

        /// <summary>
        /// The last page.
        /// </summary>
        Page LastItem();
    }

    /// <summary>
    /// A page.
    /// </summary>
    public interface Page
    {
        /// <summary>
        /// The page's margins.
        /// </summary>
        MarginPreference MarginPreferences { get; }

        /// <summary>
        /// The page's bounds: top, left, bottom, right.
        /// </summary>
        object Bounds { get; }

        /// <summary>
        /// Place a file on the page; returns the placed items.
        /// </summary>
        object Place(object FileName, object PlacePoint, object DestinationLayer, bool ShowingOptions, object Autoflowing, object WithProperties);

        /// <summary>
        /// Delete the page.
        /// </summary>
        void Delete();
    }

    /// <summary>
    /// A placed PDF.
    /// </summary>
    public interface PDF
    {
        /// <summary>
        /// The bounds of the placed PDF: top, left, bottom, right.
        /// </summary>
        object GeometricBounds { get; }

        /// <summary>
        /// Move the placed PDF to a position (left, top) or by an offset.
        /// </summary>
        void Move(object To, object By);
    }

    /// <summary>
    /// The spreads of a document.
    /// </summary>
    public interface Spreads
    {
        /// <summary>
        /// Add a spread.
        /// </summary>
        Spread Add(idLocationOptions At, object Reference);
    }

    /// <summary>
    /// A spread.
    /// </summary>
    public interface Spread
    {
        /// <summary>
        /// The spread's pages.
        /// </summary>
        Pages Pages { get; }
    }

    /// <summary>
    /// The sections of a document.
    /// </summary>
    public interface Sections
    {
        /// <summary>
        /// Add a section.
        /// </summary>
        Section Add(object Reference);
    }

    /// <summary>
    /// A section.
    /// </summary>
    public interface Section
    {
        /// <summary>
        /// True when page numbers continue from the previous section.
        /// </summary>
        bool ContinueNumbering { get; set; }

        /// <summary>
        /// The section's first page.
        /// </summary>
        Page PageStart { get; set; }
    }

    /// <summary>
    /// JPEG export preferences; named by _Application only.
    /// </summary>
    public interface JPEGExportPreference
    {
    }

    /// <summary>
    /// PDF export preferences; named by _Application only.
    /// </summary>
    public interface PDFExportPreference
    {
    }

    /// <summary>
    /// PDF export presets; named by _Application only.
    /// </summary>
    public interface PDFExportPresets
    {
    }

    /// <summary>
    /// Whether to save on close.
    /// </summary>
    public enum idSaveOptions
    {
        /// <summary>
        /// Save.
        /// </summary>
        idYes,

        /// <summary>
        /// Don't save.
        /// </summary>
        idNo,
    }

    /// <summary>
    /// How to open a document.
    /// </summary>
    public enum idOpenOptions
    {
        /// <summary>
        /// Open the document itself.
        /// </summary>
        idOpenOriginal,

        /// <summary>
        /// Open a copy with no file.
        /// </summary>
        idOpenCopy,
    }
}
