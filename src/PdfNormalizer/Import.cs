namespace PdfNormalizer
{
    /// <summary>
    /// The import parameters read and written by Pdf2Pdf.
    /// </summary>
    public class Import
    {
        /// <summary>
        /// The page width in millimetres; empty to take the first placed PDF's width.
        /// </summary>
        public string PageWidth { get; set; }
        /// <summary>
        /// The page height in millimetres; empty to take the first placed PDF's height.
        /// </summary>
        public string PageHeight { get; set; }
        /// <summary>
        /// The top of the placed PDF in millimetres from the page's top.
        /// </summary>
        public string Top { get; set; } = "0";
        /// <summary>
        /// The left of the placed PDF in millimetres from the page's left.
        /// </summary>
        public string Left { get; set; } = "0";
        /// <summary>
        /// True for a document with facing pages.
        /// </summary>
        public bool FacingPage { get; set; }
        /// <summary>
        /// The number of the document's first page.
        /// </summary>
        public int DocumentSartPage { get; set; } = 1;
        /// <summary>
        /// The number of PDF pages to import.
        /// </summary>
        public int NbPage { get; set; } = 1;
        /// <summary>
        /// The first PDF page to import.
        /// </summary>
        public int StartPage { get; set; } = 1;
        /// <summary>
        /// The box of the PDF page to place, an InDesignServer.idPDFCrop value.
        /// </summary>
        public int Box { get; set; } = (int)InDesignServer.idPDFCrop.idCropMedia;
    }
}
