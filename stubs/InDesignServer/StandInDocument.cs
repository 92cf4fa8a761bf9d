// Stand-in for InDesign Server: a document, its view and document preferences, and its file, a plain
// text list of its settings, pages, placed PDFs and sections (no .indd is written).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace InDesignServer.StandIn
{
    /// <summary>
    /// A stand-in document, served as Document, ViewPreference and DocumentPreference. Lengths are
    /// kept in points and read and written in the current units.
    /// </summary>
    public class StandInDocument
    {
        /// <summary>
        /// Points in a millimetre.
        /// </summary>
        private const double PointsPerMillimetre = 72 / 25.4;
        /// <summary>
        /// The page width in points.
        /// </summary>
        private double _pageWidth = 595.276;
        /// <summary>
        /// The page height in points.
        /// </summary>
        private double _pageHeight = 841.89;

        /// <summary>
        /// Create a new document: one A4 page, points, spread origin, zero point 0,0, facing pages.
        /// </summary>
        /// <param name="application">The application</param>
        /// <param name="blank">False for a document with no page, to be read from a file</param>
        internal StandInDocument(StandInApplication application, bool blank = true)
        {
            Application = application;
            AllPages = new List<StandInPage>();
            AllSections = new List<StandInSection>();
            MarginPreferences = new StandInMargins();
            HorizontalMeasurementUnits = "idPoints";
            VerticalMeasurementUnits = "idPoints";
            RulerOrigin = "idSpreadOrigin";
            ZeroPoint = new object[] { 0, 0 };
            FacingPages = true;
            StartPageNumber = 1;
            if (blank)
            {
                AllSections.Add(new StandInSection { PageStart = AddPage(null) });
            }
        }

        /// <summary>
        /// The file the document was opened from or saved to; null for none.
        /// </summary>
        internal string FileName { get; set; }

        /// <summary>
        /// The application the document is open in.
        /// </summary>
        internal StandInApplication Application { get; private set; }

        /// <summary>
        /// The document's pages, in order.
        /// </summary>
        internal List<StandInPage> AllPages { get; private set; }

        /// <summary>
        /// The document's sections, in order.
        /// </summary>
        internal List<StandInSection> AllSections { get; private set; }

        /// <summary>
        /// True when the document has a file.
        /// </summary>
        public bool Saved { get { return FileName != null; } }

        /// <summary>
        /// The document's file; null for none.
        /// </summary>
        public object FullName { get { return FileName; } }

        /// <summary>
        /// The view preferences: the document itself.
        /// </summary>
        public StandInDocument ViewPreferences { get { return this; } }

        /// <summary>
        /// The zero point.
        /// </summary>
        public object ZeroPoint { get; set; }

        /// <summary>
        /// The document preferences: the document itself.
        /// </summary>
        public StandInDocument DocumentPreferences { get { return this; } }

        /// <summary>
        /// The document's margins.
        /// </summary>
        public StandInMargins MarginPreferences { get; private set; }

        /// <summary>
        /// The document's pages.
        /// </summary>
        public StandInPages Pages { get { return new StandInPages(this, AllPages); } }

        /// <summary>
        /// The document's spreads.
        /// </summary>
        public StandInSpreads Spreads { get { return new StandInSpreads(this); } }

        /// <summary>
        /// The document's sections.
        /// </summary>
        public StandInSections Sections { get { return new StandInSections(this); } }

        /// <summary>
        /// Units of horizontal lengths, an idMeasurementUnits name.
        /// </summary>
        public string HorizontalMeasurementUnits { get; set; }

        /// <summary>
        /// Units of vertical lengths, an idMeasurementUnits name.
        /// </summary>
        public string VerticalMeasurementUnits { get; set; }

        /// <summary>
        /// Where positions are measured from, an idRulerOrigin name; the stand-in measures them from
        /// the page always.
        /// </summary>
        public string RulerOrigin { get; set; }

        /// <summary>
        /// Page width in the current horizontal units.
        /// </summary>
        public object PageWidth
        {
            get { return FromPoints(_pageWidth, true); }
            set { _pageWidth = ToPoints(value, true); }
        }

        /// <summary>
        /// Page height in the current vertical units.
        /// </summary>
        public object PageHeight
        {
            get { return FromPoints(_pageHeight, false); }
            set { _pageHeight = ToPoints(value, false); }
        }

        /// <summary>
        /// True for facing pages: a new spread then has two pages.
        /// </summary>
        public bool FacingPages { get; set; }

        /// <summary>
        /// The number of the first page.
        /// </summary>
        public int StartPageNumber { get; set; }

        /// <summary>
        /// True when added pages may move to other spreads.
        /// </summary>
        public bool AllowPageShuffle { get; set; }

        /// <summary>
        /// True when shuffled pages keep their layout.
        /// </summary>
        public bool PreserveLayoutWhenShuffling { get; set; }

        /// <summary>
        /// Add a page at the end of the document.
        /// </summary>
        /// <param name="spreadPages">The pages of the spread it belongs to, or null</param>
        /// <returns>The page</returns>
        internal StandInPage AddPage(List<StandInPage> spreadPages)
        {
            StandInPage page = new StandInPage(this, spreadPages);
            AllPages.Add(page);
            if (spreadPages != null)
            {
                spreadPages.Add(page);
            }
            return page;
        }

        /// <summary>
        /// A length in the current units, a number or a numeric string, in points.
        /// </summary>
        /// <param name="value">The length</param>
        /// <param name="horizontal">True for a horizontal length</param>
        /// <returns>The length in points</returns>
        internal double ToPoints(object value, bool horizontal)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture) * Factor(horizontal);
        }

        /// <summary>
        /// A length in points, in the current units.
        /// </summary>
        /// <param name="points">The length in points</param>
        /// <param name="horizontal">True for a horizontal length</param>
        /// <returns>The length in the current units</returns>
        internal double FromPoints(double points, bool horizontal)
        {
            return points / Factor(horizontal);
        }

        /// <summary>
        /// Points in one current unit: millimetres or points.
        /// </summary>
        /// <param name="horizontal">True for the horizontal units</param>
        /// <returns>The factor</returns>
        private double Factor(bool horizontal)
        {
            string units = horizontal ? HorizontalMeasurementUnits : VerticalMeasurementUnits;
            return units == "idMillimeters" ? PointsPerMillimetre : 1;
        }

        /// <summary>
        /// Close the document, saving it as text to SavingIn, or to its file, with idYes.
        /// </summary>
        /// <param name="SaveOptions">idYes to save</param>
        /// <param name="SavingIn">The file to save to, or null (Missing) for the document's file</param>
        /// <param name="VersionComments">Not read</param>
        /// <param name="ForceSave">Not read</param>
        public void Close(string SaveOptions, object SavingIn, object VersionComments, bool ForceSave)
        {
            if (SaveOptions == "idYes")
            {
                string fileName = SavingIn as string ?? FileName;
                if (fileName == null)
                {
                    throw new COMException("The document has no file to save to", unchecked((int)0x80070057));
                }
                File.WriteAllLines(fileName, Write());
                FileName = fileName;
            }
            Application.OpenDocuments.Remove(this);
        }

        /// <summary>
        /// The document as lines of tab-separated fields, lengths in millimetres.
        /// </summary>
        /// <returns>The lines</returns>
        private IEnumerable<string> Write()
        {
            string zeroPoint = string.Join(";", ((IEnumerable)ZeroPoint).Cast<object>().Select(Text));
            yield return Line("document", "pageWidth", Millimetres(_pageWidth), "pageHeight", Millimetres(_pageHeight),
                "facingPages", FacingPages, "startPageNumber", StartPageNumber, "horizontalUnits", HorizontalMeasurementUnits,
                "verticalUnits", VerticalMeasurementUnits, "rulerOrigin", RulerOrigin, "zeroPoint", zeroPoint);
            for (int i = 0; i < AllPages.Count; i++)
            {
                yield return Line("page", "number", i + 1, "width", Millimetres(_pageWidth), "height", Millimetres(_pageHeight));
                foreach (StandInPdf pdf in AllPages[i].Placed)
                {
                    yield return Line("pdf", "file", pdf.File, "page", pdf.PageNumber, "box", pdf.Box,
                        "left", Millimetres(pdf.Left), "top", Millimetres(pdf.Top),
                        "width", Millimetres(pdf.Width), "height", Millimetres(pdf.Height));
                }
            }
            foreach (StandInSection section in AllSections)
            {
                yield return Line("section", "pageStart", AllPages.IndexOf(section.PageStart) + 1, "continueNumbering", section.ContinueNumbering);
            }
        }

        /// <summary>
        /// Read a document saved by the stand-in.
        /// </summary>
        /// <param name="application">The application</param>
        /// <param name="fileName">The file</param>
        /// <returns>The document, with no file</returns>
        internal static StandInDocument Read(StandInApplication application, string fileName)
        {
            StandInDocument document = new StandInDocument(application, false);
            foreach (string line in File.ReadAllLines(fileName))
            {
                string[] fields = line.Split('\t');
                Dictionary<string, string> values = fields.Skip(1).Select(field => field.Split(new[] { '=' }, 2)).ToDictionary(pair => pair[0], pair => pair[1]);
                switch (fields[0])
                {
                    case "document":
                        document._pageWidth = Points(values["pageWidth"]);
                        document._pageHeight = Points(values["pageHeight"]);
                        document.FacingPages = bool.Parse(values["facingPages"]);
                        document.StartPageNumber = int.Parse(values["startPageNumber"]);
                        document.HorizontalMeasurementUnits = values["horizontalUnits"];
                        document.VerticalMeasurementUnits = values["verticalUnits"];
                        document.RulerOrigin = values["rulerOrigin"];
                        document.ZeroPoint = values["zeroPoint"].Split(';').Select(value => (object)double.Parse(value, CultureInfo.InvariantCulture)).ToArray();
                        break;
                    case "page":
                        document.AddPage(null);
                        break;
                    case "pdf":
                        document.AllPages.Last().Placed.Add(new StandInPdf(document, values["file"], int.Parse(values["page"]),
                            values["box"], Points(values["width"]), Points(values["height"]))
                        {
                            Left = Points(values["left"]),
                            Top = Points(values["top"]),
                        });
                        break;
                    case "section":
                        int pageStart = int.Parse(values["pageStart"]);
                        document.AllSections.Add(new StandInSection
                        {
                            PageStart = pageStart > 0 ? document.AllPages[pageStart - 1] : null,
                            ContinueNumbering = bool.Parse(values["continueNumbering"]),
                        });
                        break;
                }
            }
            return document;
        }

        /// <summary>
        /// A line: its kind, then key=value fields, tab-separated.
        /// </summary>
        /// <param name="kind">The kind of line</param>
        /// <param name="keysAndValues">Keys and values in turn</param>
        /// <returns>The line</returns>
        private static string Line(string kind, params object[] keysAndValues)
        {
            List<string> fields = new List<string> { kind };
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                fields.Add(keysAndValues[i] + "=" + Text(keysAndValues[i + 1]));
            }
            return string.Join("\t", fields);
        }

        /// <summary>
        /// A value as invariant text.
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The text</returns>
        private static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Points as millimetres, rounded to a thousandth.
        /// </summary>
        /// <param name="points">The length in points</param>
        /// <returns>The length in millimetres</returns>
        private static double Millimetres(double points)
        {
            return Math.Round(points / PointsPerMillimetre, 3);
        }

        /// <summary>
        /// Millimetres as text, in points.
        /// </summary>
        /// <param name="millimetres">The length in millimetres</param>
        /// <returns>The length in points</returns>
        private static double Points(string millimetres)
        {
            return double.Parse(millimetres, CultureInfo.InvariantCulture) * PointsPerMillimetre;
        }
    }
}
