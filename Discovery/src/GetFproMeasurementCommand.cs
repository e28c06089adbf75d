#region Using Directives
using System;
#endregion Using Directives
namespace Discovery
{
	/// <summary> Discovery Fpro: Immediate Inputs </summary>
	public class GetFproMeasurementCommand : Command<SerializableUInt32, FproMeasurementPayload>
	{
		/// <summary>
		/// The measure type is widened to 32 bits for the request.
		/// </summary>
		public GetFproMeasurementCommand(ITransport transport, Fpro_MeasureTypes measureType)
			: base(transport, new SerializableUInt32((uint)measureType), new RequestResponseFactory<FproMeasurementPayload>()) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.FproMeasurement; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	} // Command class
} // namespace
