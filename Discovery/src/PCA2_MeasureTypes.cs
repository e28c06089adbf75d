/*
 * Byte codes for PCA2 measurement channels, set explicitly from 0 to 13.
 */
namespace Discovery
{
 	public enum PCA2_MeasureTypes : byte
    {
		M_COLO = 0,
		M_H2 = 1,
		M_COHI = 2,
		M_NO = 3,
		M_NO_TEMP = 4,
		M_NO2 = 5,
		M_SO2 = 6,
		M_PRESSURE = 7,
		M_T_STACK = 8,
		M_T_AIR = 9,
		M_T_COMP = 10,
		M_O2 = 11 ,	
		M_VBATT = 12,
		M_I_SAMPLE_PUMP = 13
	}
}
