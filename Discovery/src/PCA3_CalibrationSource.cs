/*
 * Byte codes for where a calibration came from, 0 to 4.
 */
namespace Discovery
{
	#region PCA3_Calibration Frame templates
	public enum PCA3_CalibrationSource: byte
	{
		CS_Manual = 0,
		CS_BSmart = 1 ,
		CS_Uncal = 2 ,
		CS_Default = 3,
		CS_Unknown = 4
	};
	#endregion
}
