namespace Discovery
{
	/// <summary>
	/// Retrieves the language.
	/// </summary>
	public class GetLanguageCommand : Enums<System.Enum>.GetEnumCommand<Languages>
	{
		public GetLanguageCommand(ITransport transport) : base(transport, CommandType.Language) { }
	}
	/// <summary>
	/// Sets the language.
	/// </summary>
	public class SetLanguageCommand : Enums<System.Enum>.SetEnumCommand<Languages>
	{
		/// <summary>
		/// Get and set both use CommandType.Language; the value is wrapped in an
		/// EnumByteTypePayload.
		/// </summary>
		public SetLanguageCommand(ITransport transport, Languages value)
			: base(transport, CommandType.Language, new Enums<System.Enum>.EnumByteTypePayload<Languages>(value))
		{
		}
	}
}
