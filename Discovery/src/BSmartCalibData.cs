using System;

namespace Discovery
{
    /// <summary>
    /// BSMART Calibration Data Container class
    /// </summary>
    public class BSmartCalibData
    {
        #region Constants

        /// <summary>
        /// Expected formatting for string codes
        /// </summary>
        public const string BSMART_STRING_FORMAT = "AA-AA-AA-AA-AA";        // AA-AA-AA-AA-AA

        /// <summary>
        /// Constant for number of hex characters in caln codes.
        /// <remarks>
        /// For unbundled codes, this is 10.  Bundled codes is 2 less.
        /// </remarks>
        /// </summary>
        public const Byte BSMART_NUM_CHARS = 10;

        #endregion Constants

        /// <summary>
        /// Initializes a new instance of the <see cref="BSmartCalibData"/> class.
        /// </summary>
        public BSmartCalibData()
        {
            // Empty strings are the starting values, so reading the properties before they are set
            // never yields null.
            BSmartCalib = String.Empty;
            // Same empty default as BSmartCalib, so both strings can be compared and formatted
            // without null checks.
            BSmartFromCalibData = String.Empty;
        }

        /// <summary>
        /// Gets or sets the B smart calib.
        /// </summary>
        public string BSmartCalib { get; set; }

        /// <summary>
        /// Gets or sets the B smart from calib data.
        /// </summary>
        public string BSmartFromCalibData { get; set; }
    }
}
