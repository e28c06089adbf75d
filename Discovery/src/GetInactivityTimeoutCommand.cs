namespace Discovery
{
	/// <summary>
	/// Retrieves the inactivity timeout.
	/// </summary>
	public class GetInactivityTimeoutCommand : Enums<System.Enum>.GetEnumCommand<InactivityTimeouts>
	{
		/// <summary>
		/// Get and set pass the same CommandType.InactivityTimeout to the enum base classes.
		/// </summary>
		public GetInactivityTimeoutCommand(ITransport transport) : base(transport, CommandType.InactivityTimeout) { }
	}
	/// <summary>
	/// Sets the inactivity timeout.
	/// </summary>
	public class SetInactivityTimeoutCommand : Enums<System.Enum>.SetEnumCommand<InactivityTimeouts>
	{
		/// <summary>
		/// The value travels wrapped in an EnumByteTypePayload, not as a bare enum.
		/// </summary>
		public SetInactivityTimeoutCommand(ITransport transport, InactivityTimeouts value)
			: base(transport, CommandType.InactivityTimeout, new Enums<System.Enum>.EnumByteTypePayload<InactivityTimeouts>(value))
		{
		}
	}
}
