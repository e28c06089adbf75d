namespace Discovery
{
	/// <summary>
	/// Retrieves the measurement of one PCA3 sensor.
	/// </summary>
	public class GetPCA3MeasurementCommand : Command<SerializableByteEnum<PCA3_MeasureTypes>, PCA3MeasurementPayload>
	{
		/// <summary>
		/// measureType converts to SerializableByteEnum&lt;PCA3_MeasureTypes&gt; and is sent as the
		/// request.
		/// </summary>
		public GetPCA3MeasurementCommand(ITransport transport, PCA3_MeasureTypes measureType)
			: base(transport, measureType, new RequestResponseFactory<PCA3MeasurementPayload>()) { }
#region Command
		public override CommandType CommandType { get { return CommandType.PCA3Measurement; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
#endregion  Command
	}
	/// <summary>
	/// Retrieves the B-Smart calibration text of one PCA3 sensor.
	/// </summary>
	public class GetPCA3BSmartCalibCommand : Command<PCA3BSmartCalibPayload, PCA3BSmartCalibPayload>
	{
		/// <summary>
		/// The sensor is cast to byte; the reply reuses PCA3BSmartCalibPayload to carry the
		/// calibration text.
		/// </summary>
		public GetPCA3BSmartCalibCommand(ITransport transport, PCA3_BSmartSensors sensor)
			: base(transport, new PCA3BSmartCalibPayload((byte)sensor), new RequestResponseFactory<PCA3BSmartCalibPayload>()) { }
#region Command
		public override CommandType CommandType { get { return CommandType.PCA3BSmartCalib; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
#endregion  Command
	}
}
