namespace Discovery
{
	/// <summary>
	/// Retrieves the instrument's button setting either enabled or disabled.
	/// "disabled" -> false,  "enabled" -> true
	/// </summary>
	public class GetButtonSoundCommand : SettingCommand<SerializableBool>
	{
		/// <summary>
		/// The false value is only a placeholder the instrument reply overwrites; true means sound
		/// enabled.
		/// </summary>
		public GetButtonSoundCommand(ITransport transport) : base(transport, new SerializableBool(false)) { }
#region Command
		public override CommandType CommandType { get { return CommandType.ButtonSound; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the instrument's button setting either enabled or disabled.
	/// "disabled" -> false,  "enabled" -> true
	/// </summary>
	public class SetButtonSoundCommand : SetCommand<SerializableBool>
	{
		/// <summary>
		/// true sends "enabled", false sends "disabled".
		/// </summary>
		public SetButtonSoundCommand(ITransport transport, bool soundFlag)
			: base(transport, new SerializableBool(soundFlag))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.ButtonSound; } }
#endregion  Command
	}

}
