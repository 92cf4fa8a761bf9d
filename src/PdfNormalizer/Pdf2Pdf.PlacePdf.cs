using System;
using System.Reflection;

namespace PdfNormalizer
{
    public partial class Pdf2Pdf
    {
        /// <summary>
        /// Place a Pdf file on a page, with the page number and box set on the application's PDFPlacePreferences.
        /// </summary>
        /// <param name="page">The page</param>
        /// <param name="pdfFullFileName">The complete path and file name</param>
        /// <param name="importParameter">Top and Left of the placed Pdf, and the page size asked for</param>
        /// <param name="exitOnError">Rethrow when the Pdf can't be placed</param>
        /// <param name="docParameters">Given for the first page only: the page size is taken from the Pdf when the import sets none</param>
        /// <returns>True when the placed Pdf is wider than the page and covers the next one too</returns>
        private bool PlacePdf(InDesignServer.Page page, string pdfFullFileName, Import importParameter, bool exitOnError, InDesignServer.DocumentPreference docParameters)
        {
            Log.Trace(string.Format("Place '{0}' at top='{1}', left='{2}'", pdfFullFileName, importParameter.Top, importParameter.Left));
            try
            {
                object[] placedItems = (object[])page.Place(pdfFullFileName, Missing.Value, Missing.Value, false, Missing.Value, Missing.Value);
                InDesignServer.PDF placedPdf = (InDesignServer.PDF)placedItems[0];
                placedPdf.Move(new object[] { importParameter.Left, importParameter.Top }, Missing.Value);

                object[] pdfBounds = (object[])placedPdf.GeometricBounds;
                double pdfWidth = Convert.ToDouble(pdfBounds[3]) - Convert.ToDouble(pdfBounds[1]);
                double pdfHeight = Convert.ToDouble(pdfBounds[2]) - Convert.ToDouble(pdfBounds[0]);
                if (docParameters != null)
                {
                    if (string.IsNullOrEmpty(importParameter.PageWidth))
                    {
                        docParameters.PageWidth = pdfWidth;
                    }
                    if (string.IsNullOrEmpty(importParameter.PageHeight))
                    {
                        docParameters.PageHeight = pdfHeight;
                    }
                }

                object[] pageBounds = (object[])page.Bounds;
                return pdfWidth > Convert.ToDouble(pageBounds[3]) - Convert.ToDouble(pageBounds[1]);
            }
            catch (Exception exp)
            {
                Log.ErrorException(string.Format("Could not place the Pdf '{0}'", pdfFullFileName), exp);
                if (exitOnError)
                {
                    throw;
                }
                return false;
            }
        }
    }
}
