// Stand-in for InDesign Server: the application, its documents and its PDF place preferences.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace InDesignServer.StandIn
{
    /// <summary>
    /// A stand-in InDesign Server application, served as Application, Documents and PDFPlacePreference.
    /// </summary>
    public class StandInApplication
    {
        /// <summary>
        /// The configuration this application is served under.
        /// </summary>
        private readonly string _configuration;

        /// <summary>
        /// Create an application served under a configuration.
        /// </summary>
        /// <param name="configuration">The configuration name</param>
        internal StandInApplication(string configuration)
        {
            _configuration = configuration;
            OpenDocuments = new List<StandInDocument>();
            PageNumber = 1;
            PDFCrop = "idCropMedia";
        }

        /// <summary>
        /// The documents open in this application.
        /// </summary>
        internal List<StandInDocument> OpenDocuments { get; private set; }

        /// <summary>
        /// The application-wide PDF place preferences.
        /// </summary>
        public StandInApplication PDFPlacePreferences { get { return this; } }

        /// <summary>
        /// The open documents.
        /// </summary>
        public StandInApplication Documents { get { return this; } }

        /// <summary>
        /// The PDF page to place.
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        /// The box of the PDF page to place, an idPDFCrop name.
        /// </summary>
        public string PDFCrop { get; set; }

        /// <summary>
        /// Create a new document with one A4 page.
        /// </summary>
        /// <param name="WithProperties">Not read</param>
        /// <returns>The new document</returns>
        public StandInDocument Add(object WithProperties)
        {
            StandInDocument document = new StandInDocument(this);
            OpenDocuments.Add(document);
            return document;
        }

        /// <summary>
        /// Open a document saved by the stand-in.
        /// </summary>
        /// <param name="From">The file</param>
        /// <param name="OpenOption">idOpenCopy for a copy that has no file</param>
        /// <returns>The document</returns>
        public StandInDocument Open(object From, string OpenOption)
        {
            string fileName = (string)From;
            if (!File.Exists(fileName))
            {
                throw new COMException(string.Format("The file '{0}' does not exist", fileName), unchecked((int)0x80070002));
            }
            StandInDocument document = StandInDocument.Read(this, fileName);
            if (OpenOption == "idOpenOriginal")
            {
                document.FileName = fileName;
            }
            OpenDocuments.Add(document);
            return document;
        }

        /// <summary>
        /// Close every document, saving those that have a file with idYes, and stop serving.
        /// </summary>
        /// <param name="SaveOptions">idYes to save</param>
        public void Quit(string SaveOptions)
        {
            foreach (StandInDocument document in OpenDocuments.ToArray())
            {
                document.Close(document.Saved ? SaveOptions : "idNo", null, null, false);
            }
            Server.Stop(_configuration);
        }
    }
}
