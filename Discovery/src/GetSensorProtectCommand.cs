namespace Discovery
{
	/// <summary>
	/// Retrieves the protection setting of the selected sensor.
	/// </summary>
	public class GetSensorProtectCommand : Command<SerializableByteEnum<SensorProtectSensor>, SensorProtectPayload>
	{
		/// <summary>
		/// The request carries only the sensor selector byte; the reply holds the full protection
		/// payload.
		/// </summary>
		public GetSensorProtectCommand(ITransport transport, SensorProtectSensor eSensor)
			: base(transport, (SerializableByteEnum<SensorProtectSensor>)eSensor, new RequestResponseFactory<SensorProtectPayload>()) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.SensorProtect; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	}
	/// <summary>
	/// Sets the protection setting of the selected sensor.
	/// </summary>
	public class SetSensorProtectCommand : SetCommand<SensorProtectPayload>
	{
		/// <summary>
		/// Sends the sensor, enable state and limit together, so all three are set in one command.
		/// </summary>
		public SetSensorProtectCommand(ITransport transport, SensorProtectSensor eSensor, bool bEnable, SensorProtectLimit eLimit)
			: base(transport, new SensorProtectPayload(eSensor, bEnable, eLimit))
		{
		}
		#region Command
		public override CommandType CommandType { get { return CommandType.SensorProtect; } }
		#endregion  Command
	}
}
