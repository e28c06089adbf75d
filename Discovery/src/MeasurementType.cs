namespace Discovery
{
    /// <summary>
    /// Represents the kind of measurement a node contains.
    /// </summary>
    public enum MeasurementType : byte
    {
        /// <summary>
        /// Each value must stay equal to the instrument-side constant named beside it; a change on
        /// one side alone would mislabel stored measurements.
        /// </summary>
        Combustion = 0, // match BaseEnumType::MEASURE_COMBUSTION	
        Pressure = 1, // match BaseEnumType::MEASURE_PRESSURE
        Temperature = 2, // match BaseEnumType::MEASURE_TEMPERATURE
        PressureAndTemp = 3, // match BaseEnumType::MEASURE_PRESS_TEMP
        CombustionAvg = 4, // match BaseEnumType::MEASURE_COMB_AVERAGE
        PressureLetBy = 5, // match BaseEnumType::MEASURE_LET_BY
        PressureTightness = 6 // match BaseEnumType::MEASURE_TIGHTNESS
    }
}
