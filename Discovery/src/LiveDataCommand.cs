namespace Discovery
{
	/// <summary>
	/// The instrument's current derived values.
	/// </summary>
	public class LiveDataPayload : ISerializable
	{
		public LiveDataPayload()
		{
			this.Values = new PCA400DerivedValues();
		}

		public PCA400DerivedValues Values { get; set; }

		public void Deserialize(System.IO.BinaryReader reader)
		{
			this.Values.Deserialize(reader);
		}

		public void Serialize(System.IO.BinaryWriter writer)
		{
			this.Values.Serialize(writer);
		}
	}

	/// <summary>
	/// Captures the instrument's current derived values.
	/// </summary>
	public class LiveDataCommand : GetCommand<LiveDataPayload>
	{
		public LiveDataCommand(ITransport transport) : base(transport) { }
#region Command
		public override CommandType CommandType { get { return CommandType.DataCapture; } }
#endregion  Command
	}
}
