namespace PdfNormalizer
{
    /// <summary>
    /// The preferences a document had before SetPreferences, for RollBackPreferences.
    /// </summary>
    public class PreferencesDocument
    {
        /// <summary>
        /// The original horizontal measurement unit.
        /// </summary>
        public InDesignServer.idMeasurementUnits docHorizontalUnits;
        /// <summary>
        /// The original vertical measurement unit.
        /// </summary>
        public InDesignServer.idMeasurementUnits docVerticalUnits;
        /// <summary>
        /// The original ruler origin.
        /// </summary>
        public InDesignServer.idRulerOrigin docRulerOrigine;
        /// <summary>
        /// The original zero point.
        /// </summary>
        public object zeroPoint;
    }
}
