/*
 * Byte codes for PCA3 measurement channels; 0 to 13 match the PCA2 layout, later codes add
 * channels, and 0xFF means none.
 */
namespace Discovery
{
    public enum PCA3_MeasureTypes : byte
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
        M_O2 = 11,
        M_VBATT = 12,
        M_I_SAMPLE_PUMP = 13,
        /// <summary>
        /// The _nA codes follow the gas channels in their earlier order.
        /// </summary>
        M_COLO_nA = 14,
        M_H2_nA = 15,
        M_COHI_nA = 16,
        M_NO_nA = 17,
        M_NO2_nA = 18,
        M_SO2_nA = 19,
        M_T_STACK_COMP = 20,
        M_FLOW = 21,
        M_LI_ION_BATTERY = 22,
        M_NONE = 0xFF
    }
}
