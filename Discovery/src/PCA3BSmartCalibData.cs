using System;

namespace Discovery
{
    /// <summary>
    /// BSMART Calibration Data Container class
    /// </summary>
    public sealed class PCA3BSmartCalibData
    {
        #region Constants

        /// <summary>
        /// Expected formatting for string codes
        /// </summary>
        /// This is 5 bytes represented in hex
        public const string BSMART_STRING_FORMAT_NORMAL = "AA-AA-AA-AA-AA";        // AA-AA-AA-AA-AA
        /// <summary>
        /// Five zero bytes in the same pattern as the normal format.
        /// </summary>
        public const string BSMART_STRING_CLEAR_NORMAL = "00-00-00-00-00";

        /// <summary>
        /// The extended code has seven hex byte pairs, fourteen digits.
        /// </summary>
        public const string BSMART_STRING_FORMAT_EXT = "AA-AA-AA-AA-AA-AA-AA";
        /// <summary>
        /// Seven zero bytes in the extended pattern.
        /// </summary>
        public const string BSMART_STRING_CLEAR_EXT = "00-00-00-00-00-00-00";

        /// <summary>
        /// Code representation bsmart unable to find calibration information for a sensor.
        /// </summary>
        public const string BSMART_CODE_NOT_FOUND_STRING = "-";

        /// <summary>
        /// Constant for number of hex digits in caln codes.
        /// <remarks>
        /// For unbundled codes, this is 10.  Bundled codes is 2 less.
        /// </remarks>
        /// </summary>
        public const Byte BSMART_NUM_DIGITS_NORMAL = 10;

        /// <summary>
        /// Constant for number of hex digits in extended caln codes.
        /// </summary>
        public const Byte BSMART_NUM_DIGITS_EXT = 14;

        #endregion Constants

        /// <summary>
        /// Initializes a new instance of the <see cref="PCA3BSmartCalibData"/> class.
        /// </summary>
        public PCA3BSmartCalibData()
        {
            // 255 marks that no sensor has been assigned.
            BSmartSensorId = 255;
            // Empty strings keep both codes non-null before a scan.
            BSmartCalib = String.Empty;
            BSmartFromCalibData = String.Empty;
        }

        /// <summary>
        /// Sensor ID of unit whose cal code was scanned.
        /// </summary>
        public byte BSmartSensorId { get; set; }

        /// <summary>
        /// Gets or sets the B smart calibration string.
        /// </summary>
        public string BSmartCalib { get; set; }

        /// <summary>
        /// Gets or sets the B smart from calib string.
        /// </summary>
        /// <remarks>
        /// This came from a codebank.
        /// </remarks>
        public string BSmartFromCalibData { get; set; }
    }        
}
