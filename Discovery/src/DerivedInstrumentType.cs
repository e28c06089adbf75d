/*
 * Byte codes for instrument kinds, numbered 0x01 to 0x06, with 0xFF meaning none.
 */
namespace Discovery
{
    public enum DerivedInstrumentType : byte
    { 
        INSTRU_PCA2 = 0x01,
        INSTRU_FPRO = 0x02,
        INSTRU_PCA3 = 0x03,
        INSTRU_JUP_TECH = 0x04,
        INSTRU_JUP_PLUS = 0x05,
        INSTRU_PCA400 = 0x06,
        INSTRU_NONE = 0xFF
    };
}
