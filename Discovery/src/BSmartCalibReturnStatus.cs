/*
 * Byte-wide result codes for a BSmart calibration, numbered without gaps from 0x00 to 0x07.
 */
namespace Discovery
{
    /// <summary>
    /// Return status of BSMart Calibration.
    /// </summary>
    public enum BSmartCalibReturnStatus : byte
    {
        BCR_GOOD = 0x00,
        BCR_LOW = 0x01,
        BCR_BAD_GAIN = 0x02,
        BCR_INVALID = 0x03,
        BCR_WRONG_SENSOR = 0x04,
        BCR_SENSOR_ABSENT = 0x05,
        BCR_STRING_ENUM_MISMATCH = 0x06,
        BCR_UNKNOWN = 0x07,
    }
}
