namespace Discovery
{
	/// <summary>
	/// Retrieves the post purge period.
	/// </summary>
	public class GetPostPurgePeriodCommand : Enums<System.Enum>.GetEnumCommand<PostPurgePeriods>
	{
		public GetPostPurgePeriodCommand(ITransport transport) : base(transport, CommandType.PostPurgePeriod) { }
	}
	/// <summary>
	/// Sets the post purge period.
	/// </summary>
	public class SetPostPurgePeriodCommand : Enums<System.Enum>.SetEnumCommand<PostPurgePeriods>
	{
		public SetPostPurgePeriodCommand(ITransport transport, PostPurgePeriods value)
			: base(transport, CommandType.PostPurgePeriod, new Enums<System.Enum>.EnumByteTypePayload<PostPurgePeriods>(value))
		{
		}
	}
}
