namespace Discovery
{
	/// <summary>
	/// Retrieves which sensor is installed in the given sensor position.
	/// </summary>
	public class GetSensorInPositionCommand : Command<SensorInPositionRequestPayload, SensorInPositionResponsePayload>
	{
		/// <summary>
		/// The position byte selects which slot to query; the reply names the sensor installed
		/// there.
		/// </summary>
		public GetSensorInPositionCommand(ITransport transport, byte nSensorPosition)
			: base(transport, new SensorInPositionRequestPayload(nSensorPosition), new RequestResponseFactory<SensorInPositionResponsePayload>()) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.SensorInPosition; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	}
}
