/*
 * Analyzer classes take implicit byte values from 0 in declared order; None is 0xff.
 */
namespace Discovery
{
    /// <summary>
    /// Represents analyzer classes.
    /// </summary>
    public enum ModelClass : byte
    {
        PCA2,
        FyriteInsight,
        PCA2_8bit,
        PCA3,
        InsightPlus,
        InsightTech,
        MonoxorPlus,
        PCA400,
        None = 0xff
    }
}
