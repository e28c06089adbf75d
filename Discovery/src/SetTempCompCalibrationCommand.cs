namespace Discovery
{
    /// <summary>
    /// Set the current temperature calibration.
    /// </summary>
    public class SetTempCompCalibrationCommand : SetCommand<SerializableFloat>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetTempCompCalibrationCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="tempCompCalib">The temperature calibraiton.</param>
        public SetTempCompCalibrationCommand(ITransport transport, float tempCompCalib)
            : base(transport, new SerializableFloat(tempCompCalib))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The calibration is sent as a single float using the inherited 0x20 write flag.
            get { return CommandType.TempCompCalibration; }
        }
    }
}
