/*
 * Connects lazily to an InDesign Server instance through a COM moniker and builds new InDesign
 * documents whose pages are filled by placing PDF pages or files with PlacePdf. Every import
 * method first creates a document and calls SetPreferences to switch it to millimetres and page
 * origin. It then applies the sizes, margins and page numbering from ImportParameter, adds pages,
 * and loops over them, setting the application-wide PDF place preferences before each placement.
 * ImportParameter is shared state that the import methods both read and change (Left, StartPage),
 * so its values after a call differ from those the caller set. Dispose drops ImportParameter and
 * the application reference, after which the import methods can no longer be used.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using NLog;
using PdfNormalizer;

namespace PdfNormalizer
{
    public partial class Pdf2Pdf : IDisposable
    {
        /// <summary>
        /// The Pdf preset used for export.
        /// </summary>
        private const string DefaultPdfPresetName = "[PdfNormalizer]";
        /// <summary>
        /// The InDesignServer application.
        /// </summary>
        private InDesignServer.Application _application;
        /// <summary>
        /// The orignal horizontal measurement unit in InDesignServer.
        /// </summary>
        private InDesignServer.idMeasurementUnits _docHorizontalUnits;
        /// <summary>
        /// The orignal vertical measurement unit in InDesignServer.
        /// </summary>
        private InDesignServer.idMeasurementUnits _docVerticalUnits;
        /// <summary>
        /// The orignal ruler origin in InDesignServer.
        /// </summary>
        private InDesignServer.idRulerOrigin _docRulerOrigine;
        /// <summary>
        /// The original zero point in InDesignServer.
        /// </summary>
        private object _zeroPoint;

        /// <summary>
        /// Tell if the application has been disposed.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// A private field to hold the inDesignServer Configuration.
        /// </summary>
        private string _inddConfiguration;

        /// <summary>
        /// The import Parameters.
        /// </summary>
        public Import ImportParameter { get; set; }
        /// <summary>
        /// The PDF preset to use for export.
        /// </summary>
        public string PdfPresetName { get; set; }
        /// <summary>
        /// The logger.
        /// </summary>
        public Logger Log { get; set; }

        /// <summary>
        /// The initilisation of the InDD Transform manager class.
        /// </summary>
        /// <param name="inddConfiguration">InDesignServer Configuration</param>
        public Pdf2Pdf(string inddConfiguration = null)
        {
            _isDisposed = false;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Log = LogManager.GetCurrentClassLogger();
            Log.Trace("Creating an Indd Object");

            // A null or empty argument falls back to "configuration_noport". That string is used
            // as is as the moniker passed to Marshal.BindToMoniker in LoadApplication.
            if (string.IsNullOrEmpty(inddConfiguration))
            {
                _inddConfiguration = "configuration_noport";
            }
            else
            {
                _inddConfiguration = inddConfiguration;
            }

            // Reads the "pdfPresetName" key from the application settings. If the key is absent or
            // empty, DefaultPdfPresetName is used instead, so PdfPresetName is never left empty
            // after construction.
            PdfPresetName = ConfigurationManager.AppSettings["pdfPresetName"];
            if (string.IsNullOrEmpty(PdfPresetName))
            {
                PdfPresetName = DefaultPdfPresetName;
            }

            // A fresh Import is created here, and callers adjust its values before calling an
            // import method. Dispose sets it back to null.
            ImportParameter = new Import();
        }

        /// <summary>
        /// Destructor, calls Dispose if not done yet.
        /// </summary>
        ~Pdf2Pdf()
        {
            Log.Trace("Disposing the Indd Object");
            // Dispose(bool) does not branch on its argument, so the finalizer runs the same steps
            // as an explicit Dispose. If Dispose already ran, _isDisposed makes this a no-op.
            Dispose(false);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // GC.SuppressFinalize is not called, so the finalizer still runs later for this
            // object. It then finds _isDisposed already set and does nothing.
            Dispose(true);
            GC.Collect();
            GC.WaitForFullGCComplete();
        }

        /// <summary>
        /// Dispose your private fields here.
        /// </summary>
        /// <param name="disposing"></param>
        protected void Dispose(bool disposing)
        {
            // Repeated calls skip the cleanup. _isDisposed is set to true below in every case.
            if (!_isDisposed)
            {
                // After this, every import method throws a NullReferenceException at its first
                // Log.Trace, because each one reads ImportParameter there.
                ImportParameter = null;

                if (_application != null)
                {
                    // UnloadApplication only clears the reference and never calls Quit. The server
                    // itself is not asked to close here; CloseApplication does that.
                    UnloadApplication();
                }
            }
            _isDisposed = true;
        }

        /// <summary>
        /// The private InDesignServer.Application Current App Instance.
        /// </summary>
        private InDesignServer.Application CurrentAppInstance
        {
            get
            {
                // Lazy binding: the first read connects to the server. After UnloadApplication has
                // cleared the field, the next read binds again.
                if (_application == null)
                {
                    Log.Trace("Get an Application Instance");
                    LoadApplication();
                }
                return _application;
            }
            set
            {
                Log.Trace("Set an Application Instance");
                _application = value;
            }
        }

        /// <summary>
        /// Open InDesignServer.Application.
        /// </summary>
        private void LoadApplication()
        {
            Log.Trace(string.Format("Loading InDesign Server with config : {0}", _inddConfiguration));
            try
            {
                // The assignment goes through the property setter, not the getter, so
                // LoadApplication does not call itself again.
                CurrentAppInstance = (InDesignServer.Application)Marshal.BindToMoniker(_inddConfiguration);
            }
            catch (COMException com)
            {
                // The COM error code is logged separately from the exception text. The field is
                // then reset to null and the exception rethrown, so a later read of
                // CurrentAppInstance tries to bind again.
                Log.Error("Could not connect to InDesign Server configuration: "+_inddConfiguration);
                Log.Error("Exception: "+com.ErrorCode.ToString()+ " : " + com.ToString());
                CurrentAppInstance = null;
                throw;
            }
            catch (Exception e)
            {
                Log.Error("Exception: " + e.ToString());
                // Any other failure is handled the same way: it is logged, the reference is
                // cleared and the exception rethrown.
                CurrentAppInstance = null;
                throw;
            }
        }
        /// <summary>
        /// Close InDesignServer.Application.
        /// </summary>
        private void UnloadApplication()
        {
            Log.Trace("Unload Application");
            CurrentAppInstance = null;
        }
        /// <summary>
        /// Quit InDesignServer.Application.
        /// </summary>
        /// <param name="saveOnQuit">false by default</param>
        private void CloseApplication(bool saveOnQuit = false)
        {
            // Reading CurrentAppInstance here binds to the server first if no instance is loaded.
            // The reference in _application is kept after Quit.
            if (saveOnQuit)
            {
                Log.Trace("Close Application by saving");
                CurrentAppInstance.Quit(InDesignServer.idSaveOptions.idYes);
            }
            else
            {
                Log.Trace("Close Application without saving");
                CurrentAppInstance.Quit(InDesignServer.idSaveOptions.idNo);
            }
        }

        /// <summary>
        /// Open a Document.
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <param name="openCopy">Open as copy, default false</param>
        /// <returns></returns>
        public InDesignServer.Document LoadDocument(string fileName, bool openCopy = false)
        {
            Log.Trace(string.Format("Loading the document '{0}', as copy : '{1}'", fileName, openCopy.ToString()));
            // The flag only picks the open option: idOpenCopy opens the file as an untitled copy,
            // idOpenOriginal opens the file itself. The first call on a new object also connects
            // to the server through CurrentAppInstance.
            return (openCopy)
                ? CurrentAppInstance.Open(fileName, InDesignServer.idOpenOptions.idOpenCopy)
                : CurrentAppInstance.Open(fileName, InDesignServer.idOpenOptions.idOpenOriginal);
        }
        /// <summary>
        /// Close a Document.
        /// </summary>
        /// <param name="document">InDesignServer.Document</param>
        /// <param name="saveOnClose">False by default</param>
        /// <param name="fileName">File Name by default will use the original file name</param>
        public void CloseDocument(InDesignServer.Document document, bool saveOnClose = false, string fileName = null)
        {
            Log.Trace(string.Format("Close a document, saving : '{0}' with name : '{1}'", saveOnClose.ToString(), fileName));
            // A null document is only logged, so calling this twice with the same caller reference
            // does not throw on the null check.
            if (document != null)
            {
                if (saveOnClose)
                {
                    // With an explicit name, the document is saved under that path. Its folder is
                    // created first if missing, so "out\\a.indd" creates "out". A bare file name
                    // gives an empty folder name, and then no folder is created.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        string fileFolderName = Path.GetDirectoryName(fileName);
                        if (!string.IsNullOrEmpty(fileFolderName) && !Directory.Exists(fileFolderName))
                        {
                            Directory.CreateDirectory(fileFolderName);
                        }
                        document.Close(InDesignServer.idSaveOptions.idYes, fileName, Type.Missing, true);
                    }
                    else
                    {
                        // Without a name, the document is saved back to its FullName only when
                        // Saved reports true. Otherwise it is closed without saving.
                        if (document.Saved)
                        {
                            document.Close(InDesignServer.idSaveOptions.idYes, document.FullName, Type.Missing, true);
                        }
                        else
                        {
                            document.Close(InDesignServer.idSaveOptions.idNo, Missing.Value, Missing.Value, false);
                        }
                    }
                }
                else
                {
                    document.Close(InDesignServer.idSaveOptions.idNo, Missing.Value, Missing.Value, false);
                }
                // This clears only the local parameter; the caller's variable still refers to the
                // closed document.
                document = null;
            }
            else
            {
                Log.Trace("Document object is null");
            }
        }
        /// <summary>
        /// Set preferences on the IDD document to match the Pdf
        /// </summary>
        /// <param name="document">Document</param>
        public PreferencesDocument SetPreferences(InDesignServer.Document document)
        {
            // Returns a snapshot of the four values it changes so RollBackPreferences can restore
            // them later. For a null document the snapshot keeps its default values and nothing is
            // changed.
            PreferencesDocument preferences = new PreferencesDocument();
            if (document != null)
            {
                preferences.docHorizontalUnits = document.ViewPreferences.HorizontalMeasurementUnits;
                preferences.docVerticalUnits = document.ViewPreferences.VerticalMeasurementUnits;
                preferences.docRulerOrigine = document.ViewPreferences.RulerOrigin;
                preferences.zeroPoint = document.ZeroPoint;

                // From here on, positions and sizes given as plain numbers on this document are
                // read as millimetres measured from each page's own origin, with the zero point at
                // 0,0.
                document.ViewPreferences.HorizontalMeasurementUnits = InDesignServer.idMeasurementUnits.idMillimeters;
                document.ViewPreferences.VerticalMeasurementUnits = InDesignServer.idMeasurementUnits.idMillimeters;
                document.ViewPreferences.RulerOrigin = InDesignServer.idRulerOrigin.idPageOrigin;
                document.ZeroPoint = new object[] { 0, 0 };
            }

            return preferences;
        }
        /// <summary>
        /// Reset preferences on the IDD document as before
        /// </summary>
        /// <param name="document"></param>
        /// <param name="preferences"></param>
        public void RollBackPreferences(dynamic document, PreferencesDocument preferences)
        {
            // Casting the dynamic argument gives the call a static type, so the typed overload is
            // chosen at compile time and this method does not call itself.
            RollBackPreferences((InDesignServer.Document)document, preferences);
        }
        /// <summary>
        /// Reset preferences on the IDD document as before
        /// </summary>
        /// <param name="document"></param>
        /// <param name="preferences"></param>
        public void RollBackPreferences(InDesignServer.Document document, PreferencesDocument preferences)
        {
            // A null document is skipped. Otherwise preferences must be non-null and should come
            // from SetPreferences on the same document, because its fields are written back as
            // they are.
            if (document != null)
            {
                document.ViewPreferences.HorizontalMeasurementUnits = preferences.docHorizontalUnits;
                document.ViewPreferences.VerticalMeasurementUnits = preferences.docVerticalUnits;
                document.ViewPreferences.RulerOrigin = preferences.docRulerOrigine;
                document.ZeroPoint = preferences.zeroPoint;
            }
        }

        /// <summary>
        /// Create a InDesignServer.Document from a Pdf file.
        /// </summary>
        /// <param name="pdfFullFileName">The complete path and file name</param>
        /// <returns>InDesignServer.Document</returns>
        public InDesignServer.Document CreateDoublePagesPdf(string pdfFullFileName, bool exitOnError = false)
        {
            // Reads ImportParameter before anything else, so a disposed object fails here before a
            // document is created.
            Log.Trace(string.Format("CreateDoublePagesPdf '{0}', with parameter: width='{1}', height='{2}', top='{3}', left='{4}'", pdfFullFileName, ImportParameter.PageWidth, ImportParameter.PageHeight, ImportParameter.Top, ImportParameter.Left));
            InDesignServer.Document newDocument = null;
            try
            {
                // Creates the document on the server, binding to it first if needed.
                newDocument = CurrentAppInstance.Documents.Add(Missing.Value);
                // The previous preferences are not restored in this method, so the returned
                // document keeps millimetre units and page origin.
                SetPreferences(newDocument);

                // PDFPlacePreferences belongs to the application, not to the new document. The
                // PageNumber and PDFCrop set below therefore stay in effect for later placements,
                // including those in other methods.
                InDesignServer.PDFPlacePreference pdfParameters = CurrentAppInstance.PDFPlacePreferences;
                InDesignServer.DocumentPreference docParameters = newDocument.DocumentPreferences;
                InDesignServer.MarginPreference marginParameters = newDocument.MarginPreferences;

                // Width and height are applied only when given, otherwise the new document keeps
                // InDesign's default page size until PlacePdf gives it the first PDF page's size.
                if (!string.IsNullOrEmpty(ImportParameter.PageWidth))
                {
                    docParameters.PageWidth = ImportParameter.PageWidth;
                }
                if (!string.IsNullOrEmpty(ImportParameter.PageHeight))
                {
                    docParameters.PageHeight = ImportParameter.PageHeight;
                }
                // Facing pages are turned off and margins set to zero with one column at document
                // level, and numbering starts at 1. This holds whatever FacingPage and
                // DocumentSartPage are set to.
                docParameters.FacingPages = false;
                marginParameters.Top = 0;
                marginParameters.Left = 0;
                marginParameters.Bottom = 0;
                marginParameters.Right = 0;
                marginParameters.ColumnCount = 1;
                newDocument.DocumentPreferences.StartPageNumber = 1;

                InDesignServer.Pages pagesCollection = newDocument.Pages;
                int nbPages = pagesCollection.Count;
                // One page for the first PDF page plus one per following pair. NbPage 4 gives
                // 4/2+1 = 3 pages, and NbPage 5 also gives 3. Pages are only added, never removed,
                // when the document already has more.
                int newNbPages = (ImportParameter.NbPage / 2) + 1;
                for (int i = nbPages; i < newNbPages; i++)
                {
                    pagesCollection.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                }

                InDesignServer.Page currentPage = null;
                for (int j = 1; j <= ImportParameter.NbPage; j++)
                {
                    // Maps PDF page j to a document page: j=1 goes to page 1, j=2 and 3 to page 2,
                    // j=4 and 5 to page 3. After the first page, each even/odd pair shares one
                    // document page.
                    int pageNumber = (j / 2) + 1;
                    currentPage = pagesCollection[pageNumber];
                    // Every PDF page from 1 to NbPage is placed in order. NbPage 0 or less places
                    // nothing and returns the empty document.
                    pdfParameters.PageNumber = j;
                    // The Box value is cast straight to idPDFCrop without any check.
                    pdfParameters.PDFCrop = (InDesignServer.idPDFCrop)ImportParameter.Box;
                    // Even PDF pages sit at the left edge and odd ones at half the document's page
                    // width, in whole millimetres, plus one: for width "420" odd pages get Left
                    // "211". With no PageWidth given, the document's width at that moment is used.
                    if (j%2 == 0)
                    {
                        ImportParameter.Left = "0";
                    }
                    else
                    {
                        // The (int) cast truncates the width before the integer halving. A width
                        // of 297.5 becomes 297, then 148, then Left "149". ImportParameter.Left
                        // keeps the last value written here after the method returns.
                        ImportParameter.Left = (((int)Convert.ToDouble(docParameters.PageWidth)/2)+1).ToString();
                    }

                    // Only the first placement receives docParameters; all later ones get null.
                    // The result of PlacePdf is not used in this method.
                    PlacePdf(currentPage, pdfFullFileName, ImportParameter, exitOnError, (j.Equals(1)) ? docParameters : null);
                }
            }
            catch (Exception exp)
            {
                // Logs with the file name and rethrows the same exception, so callers still see
                // its original stack trace.
                Log.ErrorException(string.Format("Could not import the Pdf '{0}'", pdfFullFileName), exp);
                throw;
            }
            return newDocument;
        }
        /// <summary>
        /// Create a InDesignServer.Document from a Pdf file.
        /// </summary>
        /// <param name="pdfFullFileName">The complete path and file name</param>
        /// <returns>InDesignServer.Document</returns>
        public InDesignServer.Document ImportFromPdf(string pdfFullFileName, bool exitOnError = false)
        {
            Log.Trace(string.Format("Import '{0}', with parameter: width='{1}', height='{2}', top='{3}', left='{4}'", pdfFullFileName, ImportParameter.PageWidth, ImportParameter.PageHeight, ImportParameter.Top, ImportParameter.Left));
            InDesignServer.Document newDocument = null;
            try
            {
                newDocument = CurrentAppInstance.Documents.Add(Missing.Value);
                SetPreferences(newDocument);

                InDesignServer.PDFPlacePreference pdfParameters = CurrentAppInstance.PDFPlacePreferences;
                InDesignServer.DocumentPreference docParameters = newDocument.DocumentPreferences;
                InDesignServer.MarginPreference marginParameters = newDocument.MarginPreferences;

                if (!string.IsNullOrEmpty(ImportParameter.PageWidth))
                {
                    docParameters.PageWidth = ImportParameter.PageWidth;
                }
                if (!string.IsNullOrEmpty(ImportParameter.PageHeight))
                {
                    docParameters.PageHeight = ImportParameter.PageHeight;
                }
                // Unlike CreateDoublePagesPdf, facing pages and the starting page number come from
                // ImportParameter here.
                docParameters.FacingPages = ImportParameter.FacingPage;
                marginParameters.Top = 0;
                marginParameters.Left = 0;
                marginParameters.Bottom = 0;
                marginParameters.Right = 0;
                marginParameters.ColumnCount = 1;
                newDocument.DocumentPreferences.StartPageNumber = ImportParameter.DocumentSartPage;



                InDesignServer.Pages pagesCollection = newDocument.Pages;
                int nbPages = pagesCollection.Count;
                // Adds pages until the document has NbPage pages. If NbPage is smaller than the
                // current page count, the existing pages are kept as they are.
                for (int i = nbPages; i < (ImportParameter.NbPage); i++)
                {
                    pagesCollection.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                }

                // The crop is set once for the whole loop because it does not change per page.
                pdfParameters.PDFCrop = (InDesignServer.idPDFCrop)ImportParameter.Box;

                InDesignServer.Page currentPage = null;
                // nbDocPages is a separate counter that the loop body can raise, so the loop can
                // run past the page count read here.
                var nbDocPages = pagesCollection.Count;
                for (int i = 1; i <= nbDocPages; i++)
                {
                    currentPage = pagesCollection[i];
                    // Each page's own margin preferences are zeroed as well, in addition to the
                    // document-level ones set above.
                    marginParameters = currentPage.MarginPreferences;
                    marginParameters.Top = 0;
                    marginParameters.Left = 0;
                    marginParameters.Bottom = 0;
                    marginParameters.Right = 0;
                    marginParameters.ColumnCount = 1;
                    // Reads the PDF page number from ImportParameter.StartPage, which is increased
                    // after every placement and stays changed for the caller. StartPage 3 with two
                    // pages places PDF pages 3 and 4 and leaves StartPage at 5.
                    pdfParameters.PageNumber = ImportParameter.StartPage;
                    // When PlacePdf returns true, a page is appended and both i and the loop bound
                    // grow by one. The next document page is then skipped while StartPage still
                    // rises by only one. With 2 pages and true on page 1, PDF pages land on pages
                    // 1 and 3 of a 3-page document.
                    if (PlacePdf(currentPage, pdfFullFileName, ImportParameter, exitOnError, (i.Equals(1)) ? docParameters : null))
                    {
                        newDocument.Pages.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                        i++;
                        nbDocPages++;
                    }
                    ImportParameter.StartPage++;
                }
            }
            catch (Exception exp)
            {
                Log.ErrorException(string.Format("Could not import the Pdf '{0}'", pdfFullFileName), exp);
                throw;
            }
            return newDocument;
        }
        /// <summary>
        /// Create a InDesignServer.Document from a Pdf files.
        /// </summary>
        /// <param name="pdfList">The complete path and file name, range of page to import.</param>
        /// <returns>InDesignServer.Document</returns>
        public InDesignServer.Document ImportFromPdf(List<Tuple<string, int>> pdfList, bool exitOnError = false)
        {
            Log.Trace(string.Format("Import '{0}', with parameter: width='{1}', height='{2}', top='{3}', left='{4}'", "Nb files: " + pdfList.Count, ImportParameter.PageWidth, ImportParameter.PageHeight, ImportParameter.Top, ImportParameter.Left));
            InDesignServer.Document newDocument = null;
            try
            {
                newDocument = CurrentAppInstance.Documents.Add(Missing.Value);
                SetPreferences(newDocument);

                InDesignServer.PDFPlacePreference pdfParameters = CurrentAppInstance.PDFPlacePreferences;
                InDesignServer.DocumentPreference docParameters = newDocument.DocumentPreferences;
                InDesignServer.MarginPreference marginParameters = newDocument.MarginPreferences;

                if (!string.IsNullOrEmpty(ImportParameter.PageWidth))
                {
                    docParameters.PageWidth = ImportParameter.PageWidth;
                }
                if (!string.IsNullOrEmpty(ImportParameter.PageHeight))
                {
                    docParameters.PageHeight = ImportParameter.PageHeight;
                }
                docParameters.FacingPages = ImportParameter.FacingPage;
                marginParameters.Top = 0;
                marginParameters.Left = 0;
                marginParameters.Bottom = 0;
                marginParameters.Right = 0;
                marginParameters.ColumnCount = 1;
                newDocument.DocumentPreferences.StartPageNumber = ImportParameter.DocumentSartPage;

                InDesignServer.Pages pagesCollection = newDocument.Pages;
                int nbPages = 0;
                // Total pages is the sum of every tuple's Item2, so each listed page gets its own
                // document page.
                foreach (Tuple<string, int> item in pdfList)
                {
                    nbPages += item.Item2;
                }
                int docNbPages = pagesCollection.Count;
                for (int i = docNbPages; i < nbPages; i++)
                {
                    pagesCollection.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                }

                InDesignServer.Page currentPage = null;
                var pageImported = 1;
                // Files are placed in list order. For each tuple, PDF pages 1 to Item2 of that
                // file go onto consecutive document pages. [("a",2),("b",1)] places a p1 and a p2
                // on pages 1 and 2, then b p1 on page 3.
                foreach (Tuple<string, int> item in pdfList)
                {
                    // A zero or negative Item2 places nothing from that file and does not move
                    // pageImported.
                    for (int i = 0; i < item.Item2; i++)
                    {
                        currentPage = pagesCollection[pageImported++];
                        pdfParameters.PageNumber = i + 1;
                        pdfParameters.PDFCrop = (InDesignServer.idPDFCrop)ImportParameter.Box;
                        // pageImported is already incremented here, so the page just taken is
                        // pageImported - 1 and only the first one gets docParameters.
                        PlacePdf(currentPage, item.Item1, ImportParameter, exitOnError, ((pageImported - 1).Equals(1)) ? docParameters : null);
                    }
                }
            }
            catch (Exception exp)
            {
                Log.ErrorException(string.Format("Could not import the Pdf list."), exp);
                throw;
            }
            return newDocument;
        }
        /// <summary>
        /// Create a InDesignServer.Document from a Pdf files.
        /// </summary>
        /// <param name="pdfFullFileName">The array of complete path and file name to be imported.</param>
        /// <returns>InDesignServer.Document</returns>
        public InDesignServer.Document ImportFromPdf(string[] pdfFullFileName, bool exitOnError = false)
        {
            Log.Trace(string.Format("Import '{0}', with parameter: width='{1}', height='{2}', top='{3}', left='{4}'", string.Join(", ", pdfFullFileName), ImportParameter.PageWidth, ImportParameter.PageHeight, ImportParameter.Top, ImportParameter.Left));
            InDesignServer.Document newDocument = null;
            try
            {
                newDocument = CurrentAppInstance.Documents.Add(Missing.Value);
                SetPreferences(newDocument);

                InDesignServer.PDFPlacePreference pdfParameters = CurrentAppInstance.PDFPlacePreferences;
                InDesignServer.DocumentPreference docParameters = newDocument.DocumentPreferences;
                InDesignServer.MarginPreference marginParameters = newDocument.MarginPreferences;

                if (!string.IsNullOrEmpty(ImportParameter.PageWidth))
                {
                    docParameters.PageWidth = ImportParameter.PageWidth;
                }
                if (!string.IsNullOrEmpty(ImportParameter.PageHeight))
                {
                    docParameters.PageHeight = ImportParameter.PageHeight;
                }
                docParameters.FacingPages = ImportParameter.FacingPage;
                marginParameters.Top = 0;
                marginParameters.Left = 0;
                marginParameters.Bottom = 0;
                marginParameters.Right = 0;
                marginParameters.ColumnCount = 1;
                newDocument.DocumentPreferences.StartPageNumber = ImportParameter.DocumentSartPage;

                InDesignServer.Pages pagesCollection = newDocument.Pages;
                // One document page per file, so the array length sets the number of pages.
                int nbPages = pdfFullFileName.Length;
                int docNbPages = pagesCollection.Count;
                // docNbPages is used as the loop variable itself. After the loop it equals
                // nbPages, or the old page count if that was larger.
                for (; docNbPages < nbPages; docNbPages++)
                {
                    pagesCollection.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                }

                InDesignServer.Page currentPage = null;
                for (int i = 1; i <= nbPages; i++)
                {
                    currentPage = pagesCollection[i];
                    // Only the first page of every file is placed.
                    pdfParameters.PageNumber = 1;
                    pdfParameters.PDFCrop = (InDesignServer.idPDFCrop)ImportParameter.Box;
                    // File i-1 of the array goes onto document page i, since the array is
                    // zero-based and the pages are numbered from 1.
                    PlacePdf(currentPage, pdfFullFileName[i - 1], ImportParameter, exitOnError, (i.Equals(1)) ? docParameters : null);
                }
            }
            catch (Exception exp)
            {
                Log.ErrorException(string.Format("Could not import the Pdf '{0}'", string.Join(", ", pdfFullFileName)), exp);
                throw;
            }
            return newDocument;
        }
        /// <summary>
        /// Create a InDesignServer.Document from a list of Pdf files.
        /// </summary>
        /// <param name="pdfList">The list of arrays of complete path and file name to be imported as double pages.</param>
        /// <returns>InDesignServer.Document</returns>
        public InDesignServer.Document ImportFromPdf(List<string[]> pdfList, bool exitOnError = false)
        {
            Log.Trace(string.Format("Import '{0}', with parameter: width='{1}', height='{2}', top='{3}', left='{4}'", "Nb files: " + pdfList.Count, ImportParameter.PageWidth, ImportParameter.PageHeight, ImportParameter.Top, ImportParameter.Left));
            InDesignServer.Document newDocument = null;
            try
            {
                newDocument = CurrentAppInstance.Documents.Add(Missing.Value);
                SetPreferences(newDocument);

                InDesignServer.PDFPlacePreference pdfParameters = CurrentAppInstance.PDFPlacePreferences;
                InDesignServer.DocumentPreference docParameters = newDocument.DocumentPreferences;
                InDesignServer.MarginPreference marginParameters = newDocument.MarginPreferences;

                if (!string.IsNullOrEmpty(ImportParameter.PageWidth))
                {
                    docParameters.PageWidth = ImportParameter.PageWidth;
                }
                if (!string.IsNullOrEmpty(ImportParameter.PageHeight))
                {
                    docParameters.PageHeight = ImportParameter.PageHeight;
                }
                docParameters.FacingPages = ImportParameter.FacingPage;
                marginParameters.Top = 0;
                marginParameters.Left = 0;
                marginParameters.Bottom = 0;
                marginParameters.Right = 0;
                marginParameters.ColumnCount = 1;
                newDocument.DocumentPreferences.StartPageNumber = ImportParameter.DocumentSartPage;

                InDesignServer.Pages pagesCollection = newDocument.Pages;
                // With facing pages, each array in the list becomes its own run of pages. Page
                // shuffling is turned off so the pages added below stay in the spreads they are
                // added to.
                if (ImportParameter.FacingPage)
                {
                    newDocument.DocumentPreferences.AllowPageShuffle = false;
                    newDocument.DocumentPreferences.PreserveLayoutWhenShuffling = false;
                    int nbPages = 0;
                    foreach (string[] item in pdfList)
                    {
                        // The first group only tops the document up to its length. A document that
                        // already has that many pages gets none added.
                        if (nbPages == 0)
                        { //Add Facing Page for total pages
                            nbPages += item.Length;
                            int docNbPages = pagesCollection.Count;
                            for (int i = docNbPages; i < nbPages; i++)
                            {
                                pagesCollection.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                            }

                        }
                        else
                        {
                            // Every later group starts with a new spread trimmed to a single page.
                            // That page is counted in pagesCollection.Count, so the loop below
                            // adds only the rest. With groups of 2 and 2, the document goes from 2
                            // pages, to 3 after the spread, to 4.
                            InDesignServer.Spread spread = newDocument.Spreads.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                            while (spread.Pages.Count > 1)
                            {
                                spread.Pages.LastItem().Delete();                                
                            }
                            // A new section starts at the last page in the document at this point.
                            // Numbering continues from the previous section instead of restarting.
                            InDesignServer.Section section = newDocument.Sections.Add(Missing.Value);
                            section.ContinueNumbering = true;
                            section.PageStart = pagesCollection.LastItem();
                            //Add Facing Page for total pages
                            nbPages += item.Length;
                            int docNbPages = pagesCollection.Count;
                            for (int i = docNbPages; i < nbPages; i++)
                            {
                                pagesCollection.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                            }
                        }
                    }
                }
                else
                {
                    // Without facing pages, all group lengths are summed and the document is
                    // simply topped up to that total, with no extra spreads or sections.
                    int nbPages = 0;
                    foreach (string[] item in pdfList)
                    {
                        nbPages += item.Length;
                    }
                    int docNbPages = pagesCollection.Count;
                    for (int i = docNbPages; i < nbPages; i++)
                    {
                        pagesCollection.Add(InDesignServer.idLocationOptions.idUnknown, Missing.Value);
                    }
                }

                InDesignServer.Page currentPage = null;
                var pageImported = 1;
                // PageNumber is set only once, so the first page of every file is placed.
                pdfParameters.PageNumber = 1;
                foreach (string[] item in pdfList)
                {
                    foreach (string finalPdf in item)
                    {
                        // pageImported runs across all groups, so the files fill consecutive
                        // document pages in list order. The group boundaries only matter for the
                        // spreads and sections built above.
                        currentPage = pagesCollection[pageImported++];
                        pdfParameters.PDFCrop = (InDesignServer.idPDFCrop)ImportParameter.Box;
                        // As in the list-of-tuples overload, only the first page taken gets
                        // docParameters.
                        PlacePdf(currentPage, finalPdf, ImportParameter, exitOnError, ((pageImported - 1).Equals(1)) ? docParameters : null);
                    }
                }
            }
            catch (Exception exp)
            {
                Log.ErrorException(string.Format("Could not import the Pdf list."), exp);
                throw;
            }
            return newDocument;
        }
    }
}
