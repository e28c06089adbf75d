namespace Discovery
{
    public enum InstrumentKeys : byte
    {
        /// <summary>
        /// Key codes sent to the instrument.
        /// </summary>
        F1 = 0x00,
        F2 = 0x01,
        F3 = 0x02,
        UP = 0x03,
        LEFT = 0x04,
        ENT = 0x05,
        RIGHT = 0x06,
        DOWN = 0x07,
        RUN = 0x08,
        ON = 0x09,
		ESC = 0x0A	// not sent to instrument. used to cancel Z3 selection
    };
}
