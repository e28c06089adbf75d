/*
 * Byte codes for BSmart sensor kinds, numbered 0 to 5.
 */
namespace Discovery
{
	public enum PCA3_BSmartSensors : byte
	{
		BSS_CO_INS = 0,
        BSS_COLO  = 1,
        BSS_COHI  = 2,
        BSS_NO =  3,
        BSS_NO2 = 4,
        BSS_SO2 = 5
	}
}
