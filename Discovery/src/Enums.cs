using System;

namespace Discovery
{
	/// <summary>
	/// Collect the xcmnCommandEnumGet spread sheet type definitions
	/// to C#  Discovery classes
	/// </summary>
	public abstract class Enums<ConstraintType>
		where ConstraintType : class
	{
		///  Generic constructor
		protected Enums()
		{
		}
		/// <summary>
		/// Payload that supports command for any Discovery-defined Enum type.
		/// </summary>
		public class EnumByteTypePayload<EnumByteType> : ISerializable where
			EnumByteType : struct, ConstraintType
		{
			/// <summary>
			/// default constructor
			/// </summary>
			public EnumByteTypePayload()
			{
				// Gives deserialization a target; reading a reply overwrites it.
				EnumValueId = new SerializableByte();
			}
			/// <summary>
			/// Parameterized initialization.
			/// </summary>
			public EnumByteTypePayload(EnumByteType enumValue)
			{
				byte valueId;
				// Formats the enum as its number and parses it as a byte; values outside 0-255
				// fail the parse and leave EnumValueId null, so Serialize then throws.
				if (byte.TryParse(Enum.Format(typeof(EnumByteType), enumValue, "d"), out valueId))
				{
					EnumValueId = new SerializableByte(valueId);
				}
			}
			/// <summary>
			/// Enum 
			/// </summary>
			public SerializableByte EnumValueId { get; set; }
			#region ISerializable implementation
			/// <summary>
			/// Serialization
			/// </summary>
			public void Deserialize(System.IO.BinaryReader reader)
			{
				// Reads one byte into the existing instance, so EnumValueId must be non-null.
				EnumValueId.Deserialize(reader);
			}
			/// <summary>
			/// Serialization
			/// </summary>
			public void Serialize(System.IO.BinaryWriter writer)
			{
				EnumValueId.Serialize(writer);
			}
			#endregion  ISerializable implementation
			/// <summary>
			/// Diagnostic support.
			/// </summary>
			public override string ToString()
			{
				// The cast relies on SerializableByte's conversion to byte.
				return string.Format("EnumValueId({0})", (byte)EnumValueId);
			}
		}
		/// <summary>
		/// One getter class serves every byte-sized enum setting; the command type picks which
		/// setting.
		/// </summary>
		public abstract class GetEnumCommand<EnumType> : GetCommand<EnumByteTypePayload<EnumType>>
			where EnumType : struct, ConstraintType
		{
			private readonly CommandType _commandType;
			public GetEnumCommand(ITransport transport, CommandType commandType)
				: base(transport)
			{
				// Stored once so the same class can answer for any setting.
				this._commandType = commandType;
			}
			#region Command
			public override CommandType CommandType { get { return _commandType; } }
			#endregion  Command
		}
		/// <summary>
		/// Pairs with GetEnumCommand; the caller passes the already-packed payload.
		/// </summary>
		public abstract class SetEnumCommand<EnumType> : SetCommand<EnumByteTypePayload<EnumType>>
			where EnumType : struct, ConstraintType
		{
			private readonly CommandType _commandType;
			public SetEnumCommand(ITransport transport, CommandType commandType, EnumByteTypePayload<EnumType> payload)
				: base(transport, payload)
			{
				this._commandType = commandType;
			}
			#region Command
			public override CommandType CommandType { get { return _commandType; } }
			#endregion  Command
		}
	} // class Enums

	/// <summary>
	/// Non-generic shorthand constrained to enum types.
	/// </summary>
	public abstract class Enums : Enums<System.Enum>
	{
		protected Enums() : base()
		{
		}
	}
} // namespace
