/*
 * Defines fixed-layout binary message payloads. Each one implements ISerializable by handing a
 * BinaryWriter or BinaryReader to its wrapper properties one after another. The parameterless
 * constructors create empty wrappers so that Deserialize has objects to fill, and the other
 * constructors wrap supplied values for sending. The byte layout comes only from the order of
 * calls inside Serialize and Deserialize, not from the order the properties are declared in, so
 * both methods of a payload must change together. Most payloads override ToString, casting
 * wrappers back to primitives to build diagnostic text.
 */
using System;
using System.Linq;
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Holds one field of each of eleven wrapper kinds, from an enum stored as a byte through a
    /// byte array, so a single Serialize and Deserialize round trip exercises many encodings at
    /// once.
    /// </summary>
    public class TestPayload : ISerializable
    {
        /// <summary>
        /// Every wrapper is created empty here because Deserialize calls into each property. An
        /// instance built this way can be read into straight away, but its fields hold only the
        /// wrappers' default contents until then.
        /// </summary>
        public TestPayload()
        {
            TestType = new SerializableByteEnum<OperatingMode>();
            TestBool = new SerializableBool();
            TestByte = new SerializableByte();
            TestInt16 = new SerializableInt16();
            TestInt32 = new SerializableInt32();
            TestUInt16 = new SerializableUInt16();
            TestUInt32 = new SerializableUInt32();
            TestFloat = new SerializableFloat();
            TestConstSizStr20 = new SerializableConstantSizeString20();
            TestString = new SerializableString();
            TestByteArray = new SerializableByteArray();
        }
        public TestPayload(OperatingMode testType, bool testBool, byte testByte, short testInt16, int testInt32, ushort testUInt16, uint testUInt32, float testFloat, string testConstSizStr20, string testString, byte[] testByteArray)
        {
            // Each argument goes into its matching wrapper, and the argument order is the same as
            // the order Serialize writes them in.
            TestType = new SerializableByteEnum<OperatingMode>(testType);
            TestBool = new SerializableBool(testBool);
            TestByte = new SerializableByte(testByte);
            TestInt16 = new SerializableInt16(testInt16);
            TestInt32 = new SerializableInt32(testInt32);
            TestUInt16 = new SerializableUInt16(testUInt16);
            TestUInt32 = new SerializableUInt32(testUInt32);
            TestFloat = new SerializableFloat(testFloat);
            TestConstSizStr20 = new SerializableConstantSizeString20(testConstSizStr20);
            TestString = new SerializableString(testString);
            TestByteArray = new SerializableByteArray(testByteArray);
        }
        /// <summary>
        /// Local accessor for TestType
        /// </summary>
        public SerializableByteEnum<OperatingMode> TestType { get; set; }
        /// <summary>
        /// Local accessor for TestBool
        /// </summary>
        public SerializableBool TestBool { get; set; }
        /// <summary>
        /// Local accessor for TestByte
        /// </summary>
        public SerializableByte TestByte { get; set; }
        /// <summary>
        /// Local accessor for TestInt16
        /// </summary>
        public SerializableInt16 TestInt16 { get; set; }
        /// <summary>
        /// Local accessor for TestInt32
        /// </summary>
        public SerializableInt32 TestInt32 { get; set; }
        /// <summary>
        /// Local accessor for TestUInt16
        /// </summary>
        public SerializableUInt16 TestUInt16 { get; set; }
        /// <summary>
        /// Local accessor for TestUInt32
        /// </summary>
        public SerializableUInt32 TestUInt32 { get; set; }
        /// <summary>
        /// Local accessor for TestFloat
        /// </summary>
        public SerializableFloat TestFloat { get; set; }
        /// <summary>
        /// Local accessor for TestConstSizStr20
        /// </summary>
        public SerializableConstantSizeString20 TestConstSizStr20 { get; set; }
        /// <summary>
        /// Local accessor for TestString
        /// </summary>
        public SerializableString TestString { get; set; }
        /// <summary>
        /// Local accessor for TestByteArray
        /// </summary>
        public SerializableByteArray TestByteArray { get; set; }

        /// <summary>
        /// Deserialize contents of object from binary reader
        /// </summary>
        /// <param name="reader"><see cref="System.IO.BinaryReader"/> to read from</param>
        public void Deserialize(BinaryReader reader)
        {
            // Reads in exactly the order Serialize writes. Moving one line here without the
            // matching line in Serialize shifts every later field onto the wrong bytes.
            TestType.Deserialize(reader);
            TestBool.Deserialize(reader);
            TestByte.Deserialize(reader);
            TestInt16.Deserialize(reader);
            TestInt32.Deserialize(reader);
            TestUInt16.Deserialize(reader);
            TestUInt32.Deserialize(reader);
            TestFloat.Deserialize(reader);
            TestConstSizStr20.Deserialize(reader);
            TestString.Deserialize(reader);
            TestByteArray.Deserialize(reader);
        }
        /// <summary>
        /// Serializes contents of object to binary writer
        /// </summary>
        /// <param name="writer"><see cref="System.IO.BinaryWriter"/> to write to</param>
        public void Serialize(BinaryWriter writer)
        {
            // Write order must stay identical to Deserialize above, one wrapper per line.
            TestType.Serialize(writer);
            TestBool.Serialize(writer);
            TestByte.Serialize(writer);
            TestInt16.Serialize(writer);
            TestInt32.Serialize(writer);
            TestUInt16.Serialize(writer);
            TestUInt32.Serialize(writer);
            TestFloat.Serialize(writer);
            TestConstSizStr20.Serialize(writer);
            TestString.Serialize(writer);
            TestByteArray.Serialize(writer);
        }
        public override string ToString()
        {
            // Each wrapper is cast back to its primitive through the wrapper's explicit
            // conversion, so the format items receive plain values. The byte array is shown only
            // by length, read through its Data property.
            return String.Format("TestType({0}), TestBool({1:d}), TestByte({2:d}), TestInt16({3:d}), TestInt32({4:d}), \nTestUInt16({5:d}), TestUInt32({6:d}), TestFloat({7:g}), \nTestConstSizStr20({8}), TestString({9}), \nTestByteArray.Data.Length({10:d})",
                                 ((OperatingMode)TestType).ToString(),(bool)TestBool,(byte)TestByte,(short)TestInt16,(int)TestInt32,(ushort)TestUInt16,(uint)TestUInt32,(float)TestFloat,(string)TestConstSizStr20,(string)TestString,TestByteArray.Data.Length);
        }
    }
    /// <summary>
    /// Carries an ID number byte, a line byte and constant-size text, in that wire order.
    /// </summary>
    public class TestIDPayload : ISerializable
    {
        public TestIDPayload()
        {
            TestIdNum = new SerializableByte();
            TestIdLine = new SerializableByte();
            // The property is typed as the base SerializableConstantSizeString, but each
            // constructor here assigns a SerializableConstantSizeString20.
            TestIdText = new SerializableConstantSizeString20();
        }
        public TestIDPayload(byte idNum, byte idLine)
        {
            TestIdNum = new SerializableByte(idNum);
            TestIdLine = new SerializableByte(idLine);
            // Without a text argument, the text is left as an empty wrapper rather than null, so
            // Serialize and Deserialize can still call into it.
            TestIdText = new SerializableConstantSizeString20();
        }
        public TestIDPayload(byte idNum, byte idLine, string idText)
        {
            TestIdNum = new SerializableByte(idNum);
            TestIdLine = new SerializableByte(idLine);
            TestIdText = new SerializableConstantSizeString20(idText);
        }
        /// <summary>
        /// Local accessor for TestIdNum
        /// </summary>
        public SerializableByte TestIdNum { get; set; }
        /// <summary>
        /// Local accessor for TestIdLine
        /// </summary>
        public SerializableByte TestIdLine { get; set; }
        /// <summary>
        /// Local accessor for TestIdText
        /// </summary>
        public SerializableConstantSizeString TestIdText { get; set; }
        /// <summary>
        /// Deserialize contents of object from binary reader
        /// </summary>
        /// <param name="reader"><see cref="System.IO.BinaryReader"/> to read from</param>
        public void Deserialize(BinaryReader reader)
        {
            // Number, line, then text; Serialize below writes the same three in the same order.
            TestIdNum.Deserialize(reader);
            TestIdLine.Deserialize(reader);
            TestIdText.Deserialize(reader);
        }
        /// <summary>
        /// Serializes contents of object to binary writer
        /// </summary>
        /// <param name="writer"><see cref="System.IO.BinaryWriter"/> to write to</param>
        public void Serialize(BinaryWriter writer)
        {
            TestIdNum.Serialize(writer);
            TestIdLine.Serialize(writer);
            TestIdText.Serialize(writer);
        }
        public override string ToString()
        {
            // TestIdText is passed without a cast, so its printed form comes from the wrapper's
            // own ToString.
            return String.Format("TestIdNum({0:d}), TestIdLine({1:d}), TestIdText({2})", (byte)TestIdNum, (byte)TestIdLine, TestIdText);
        }
    }

    /// <summary>
    /// Pairs a meter type with an unsigned 32-bit time count. There is only a parameterless
    /// constructor, so values arrive through the properties or through Deserialize.
    /// </summary>
    public class TimeMeterPayload : ISerializable
    {
        public TimeMeterPayload()
        {
            this.TimeMeterType = new SerializableTimeMeterType();
            this.TimeInTenthsOfHour = new SerializableUInt32();
        }
        /// <summary>
        /// Local accessor for TimeMeterType
        /// </summary>
        public SerializableTimeMeterType TimeMeterType { get; set; }
        /// <summary>
        /// Local accessor for TimeInTenthsOfHour
        /// </summary>
        public SerializableUInt32 TimeInTenthsOfHour { get; set; }
        /// <summary>
        /// Deserialize contents of object from binary reader
        /// </summary>
        /// <param name="reader"><see cref="System.IO.BinaryReader"/> to read from</param>
        public void Deserialize(BinaryReader reader)
        {
            // The type is read before the count, matching Serialize.
            TimeMeterType.Deserialize(reader);
            TimeInTenthsOfHour.Deserialize(reader);
        }
        /// <summary>
        /// Serializes contents of object to binary writer
        /// </summary>
        /// <param name="writer"><see cref="System.IO.BinaryWriter"/> to write to</param>
        public void Serialize(BinaryWriter writer)
        {
            TimeMeterType.Serialize(writer);
            TimeInTenthsOfHour.Serialize(writer);
        }

        public override string ToString()
        {
            // The meter type is cast to TimeMeterTypes so that its enum name is printed rather
            // than a number.
            return String.Format("TimeMeterType({0}), TimeInTenthsOfHour({1:d})", ((TimeMeterTypes)TimeMeterType).ToString(), (uint)TimeInTenthsOfHour);
        }
    }
    /// <summary>
    /// Same shape as TestIDPayload without the number byte: a line byte followed by constant-size
    /// text.
    /// </summary>
    public class UsernamePayload : ISerializable
    {
        public UsernamePayload()
        {
            this.UsernameLine = new SerializableByte();
            this.UsernameText = new SerializableConstantSizeString20();
        }
        public UsernamePayload(byte idLine)
        {
            this.UsernameLine = new SerializableByte(idLine);
            // The text is left as an empty wrapper rather than null, so Serialize can still call
            // it.
            this.UsernameText = new SerializableConstantSizeString20();
        }
        public UsernamePayload(byte idLine, string idText)
        {
            this.UsernameLine = new SerializableByte(idLine);
            this.UsernameText = new SerializableConstantSizeString20(idText);
        }
        /// <summary>
        /// Local accessor for UsernameLine
        /// </summary>
        public SerializableByte UsernameLine { get; set; }
        /// <summary>
        /// Local accessor for UsernameText
        /// </summary>
        public SerializableConstantSizeString UsernameText { get; set; }
        /// <summary>
        /// Deserialize contents of object from binary reader
        /// </summary>
        /// <param name="reader"><see cref="System.IO.BinaryReader"/> to read from</param>
        public void Deserialize(BinaryReader reader)
        {
            // Line first, then text, matching Serialize.
            UsernameLine.Deserialize(reader);
            UsernameText.Deserialize(reader);
        }
        /// <summary>
        /// Serializes contents of object to binary writer
        /// </summary>
        /// <param name="writer"><see cref="System.IO.BinaryWriter"/> to write to</param>
        public void Serialize(BinaryWriter writer)
        {
            UsernameLine.Serialize(writer);
            UsernameText.Serialize(writer);
        }

        public override string ToString()
        {
            return String.Format("UsernameLine({0:d}), UsernameText({1})", (byte)UsernameLine, UsernameText);
        }
    }
    /// <summary>
    /// 2.3.7
    /// </summary>
    public class CreateFolderPayload : ISerializable
    {
        /// <summary>
        /// Both fields start empty so that Deserialize can fill them.
        /// </summary>
        public CreateFolderPayload()
        {
            ParentUID = new SerializableUInt16();
            FolderName = new SerializableString();
        }
        public CreateFolderPayload(ushort parent)
        {
            ParentUID = new SerializableUInt16(parent);
            // With no name, the folder name wrapper is empty and gets no terminator appended.
            FolderName = new SerializableString();
        }
        public CreateFolderPayload(ushort parent, string name)
        {
            ParentUID = new SerializableUInt16(parent);
            // A NUL character is appended before wrapping, so the stored string carries an
            // explicit terminator. For the name Logs, the wrapped value is Logs followed by NUL,
            // five characters. Deserialize does not add or strip this character.
            FolderName = new SerializableString(name + "\0");
        }
        public SerializableUInt16 ParentUID { get; set; }
        public SerializableString FolderName { get; set; }
        public void Deserialize(BinaryReader reader)
        {
            // Parent UID is read before the name; the name comes last on the wire.
            ParentUID.Deserialize(reader);
            FolderName.Deserialize(reader);
        }
        public void Serialize(BinaryWriter writer)
        {
            ParentUID.Serialize(writer);
            FolderName.Serialize(writer);
        }
        public override string ToString()
        {
            return String.Format("ParentUID({0}), FolderName({1})", (ushort)ParentUID, FolderName);
        }
    }

    /// <summary>
    /// 2.3.8
    /// </summary>
    public class FSNodePropertiesPayload : ISerializable
    {
        /// <summary>
        /// This is the constructor to use before Deserialize, because all three wrappers exist,
        /// including PropertyText.
        /// </summary>
        public FSNodePropertiesPayload()
        {
            PropertyType = new SerializableByte();
            NodeUID = new SerializableUInt16();
            PropertyText = new SerializableString();
        }
        /// <summary>
        /// PropertyText is set to null, so Serialize writes only the type byte and the node UID.
        /// The argument named parent is stored as NodeUID. Deserialize needs a non-null
        /// PropertyText, so read into an instance from the parameterless constructor instead.
        /// </summary>
        public FSNodePropertiesPayload(byte type, ushort parent)
        {
            PropertyType = new SerializableByte(type);
            NodeUID = new SerializableUInt16(parent);
            PropertyText = null;
        }
        public FSNodePropertiesPayload(byte type, ushort parent, string name)
        {
            PropertyType = new SerializableByte(type);
            NodeUID = new SerializableUInt16(parent);
            // The NUL terminator is appended here as in CreateFolderPayload; the argument named
            // name becomes the property text.
            PropertyText = new SerializableString(name + "\0");
        }
        public SerializableByte PropertyType { get; set; }
        public SerializableUInt16 NodeUID { get; set; }
        public SerializableString PropertyText { get; set; }
        public void Deserialize(BinaryReader reader)
        {
            PropertyType.Deserialize(reader);
            NodeUID.Deserialize(reader);
            PropertyText.Deserialize(reader);
        }
        public void Serialize(BinaryWriter writer)
        {
            PropertyType.Serialize(writer);
            NodeUID.Serialize(writer);
            // A null PropertyText is skipped entirely, so the message ends after the node UID. No
            // length or placeholder is written in its place.
            if (PropertyText != null)
                PropertyText.Serialize(writer);
        }
        public override string ToString()
        {
            // PropertyType is formatted through its own ToString, while NodeUID is cast to ushort
            // first.
            return String.Format("PropertyType({0}), NodeUID({1}), PropertyText({2})", PropertyType, (ushort)NodeUID, PropertyText);
        }
    }

    /// <summary>
    /// 2.3.9
    /// </summary>
    public class FSDeleteNodePayload : ISerializable
    {
        public FSDeleteNodePayload()
        {
            NumNodes = new SerializableByte();
            NodeType = new SerializableByte();
            NodeUIDs = new SerializableUInt16Array();

        }
        /// <summary>
        /// Single-node form: a count of 1, type 0 and a one-element UID array.
        /// </summary>
        public FSDeleteNodePayload(ushort uid)
        {
            NumNodes = new SerializableByte(1);
            NodeType = new SerializableByte(0);
            NodeUIDs = new SerializableUInt16Array(new ushort[] { uid });
        }
        public FSDeleteNodePayload(byte type, ushort[] uids, byte numNodes)
        {
            // numNodes goes through the wrapper's explicit conversion rather than its constructor.
            // It is not compared with uids.Length, so callers keep the count and the array
            // consistent.
            NumNodes = (SerializableByte)numNodes;
            NodeType = new SerializableByte(type);
            NodeUIDs = new SerializableUInt16Array(uids);
        }
        public SerializableByte NodeType { get; set; }
        public SerializableByte NumNodes { get; set; }
        public SerializableUInt16Array NodeUIDs { get; set; }
        public void Deserialize(BinaryReader reader)
        {
            // Wire order is type, count, then UIDs, which differs from the property declaration
            // order. NodeUIDs.Deserialize is called without the count just read, unlike
            // FSGetDirListResponsePayload, which passes NumNodes.Data.
            NodeType.Deserialize(reader);
            NumNodes.Deserialize(reader);
            NodeUIDs.Deserialize(reader);
        }
        public void Serialize(BinaryWriter writer)
        {
            // Same type, count, UIDs order as Deserialize.
            NodeType.Serialize(writer);
            NumNodes.Serialize(writer);
            NodeUIDs.Serialize(writer);
        }
        public override string ToString()
        {
            // NumNodes is not part of the text; only the type and the UID array are shown.
            return String.Format("NodeType({0}), NodeUID(s)({1}))", NodeType, NodeUIDs);
        }
    }

    /// <summary>
    /// 2.3.10
    /// </summary>
    public class FSGetDirListRequestPayload : ISerializable
    {
        public FSGetDirListRequestPayload()
        {
            NodeType = new SerializableByte();
            ParentFolderUID = new SerializableUInt16();
            Offset = new SerializableUInt16();
        }
        /// <summary>
        /// Starts at offset 0; use the three-argument constructor for a non-zero offset.
        /// </summary>
        public FSGetDirListRequestPayload(byte type, ushort parentID)
        {
            NodeType = new SerializableByte(type);
            ParentFolderUID = new SerializableUInt16(parentID);
            Offset = new SerializableUInt16(0);
        }
        public FSGetDirListRequestPayload(byte type, ushort parentID, ushort _offset)
        {
            NodeType = new SerializableByte(type);
            ParentFolderUID = new SerializableUInt16(parentID);
            Offset = new SerializableUInt16(_offset);
        }
        public SerializableByte NodeType { get; set; }
        public SerializableUInt16 ParentFolderUID { get; set; }
        public SerializableUInt16 Offset { get; set; }
        public void Deserialize(BinaryReader reader)
        {
            // Wire order is parent UID, offset, then type byte. The properties and constructors
            // put the type first, but the bytes follow this order, and Serialize matches it.
            ParentFolderUID.Deserialize(reader);
            Offset.Deserialize(reader);
            NodeType.Deserialize(reader);
        }
        public void Serialize(BinaryWriter writer)
        {
            // Must keep the same parent, offset, type order as Deserialize.
            ParentFolderUID.Serialize(writer);
            Offset.Serialize(writer);
            NodeType.Serialize(writer);
        }
        public override string ToString()
        {
            return String.Format("ParentUID({0}), Offset({1}), NodeType({2})",ParentFolderUID, Offset, NodeType);
        }
    }


    /// <summary>
    /// 2.3.11
    /// </summary>
    public class FSGetDirListResponsePayload : ISerializable
    {
        public FSGetDirListResponsePayload()
        {
            NumNodes = new SerializableByte();
            Complete = new SerializableBool();
            UIDList = new SerializableUInt16Array();
        }
        /// <summary>
        /// numNodes is stored as given and is not derived from UIDs.Length.
        /// </summary>
        public FSGetDirListResponsePayload(byte numNodes, bool completionStatus, ushort[] UIDs)
        {
            NumNodes = new SerializableByte(numNodes);
            Complete = new SerializableBool(completionStatus);
            UIDList = new SerializableUInt16Array(UIDs);
        }
        public SerializableByte NumNodes { get; set; }
        public SerializableBool Complete { get; set; }
        public SerializableUInt16Array UIDList { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            NumNodes.Deserialize(reader);
            Complete.Deserialize(reader);
            // The array is read with NumNodes.Data as its element count, so NumNodes must be read
            // first. For example, a count byte of 3 reads three UIDs, and 0 reads none. Serialize
            // does not pass a count, so the array's own length must agree with NumNodes for the
            // bytes to decode the same way.
            UIDList.Deserialize(reader,NumNodes.Data);
        }
        public void Serialize(BinaryWriter writer)
        {
            NumNodes.Serialize(writer);
            Complete.Serialize(writer);
            // Count, completion flag, then the UID array, the same order Deserialize reads.
            UIDList.Serialize(writer);
        }
        public override string ToString()
        {
            return String.Format("NumNodes({0}), Complete({1}), UIDList({2})", NumNodes, Complete, UIDList);
        }
    }

    /// <summary>
    /// 2.3.12(Actually does not exist)
    /// </summary>
    public class FSReadFileRequestPayload : ISerializable
    {
        /// <summary>
        /// Carries only a node UID. There is no ToString override, so printing an instance shows
        /// its type name.
        /// </summary>
        public FSReadFileRequestPayload()
        {
            UID = new SerializableUInt16();
        }
        public FSReadFileRequestPayload(ushort uid)
        {
            UID = new SerializableUInt16(uid);
        }
        public SerializableUInt16 UID { get; set; }
        public void Deserialize(BinaryReader reader)
        {
            UID.Deserialize(reader);
        }
        public void Serialize(BinaryWriter writer)
        {
            UID.Serialize(writer);
        }
    }

    /// <summary>
    /// 2.3.13
    /// </summary>   
    public class FSReadFileResponsePayload : ISerializable
    {
        /// <summary>
        /// A version byte followed by a PCA400DerivedValues block, whose own Serialize and
        /// Deserialize define the rest of the layout.
        /// </summary>
        public FSReadFileResponsePayload()
        {
            LoggedDataVersion = new SerializableByte();
            SavedLogged = new PCA400DerivedValues();
        }
        public FSReadFileResponsePayload(byte version, PCA400DerivedValues vals)
        {
            LoggedDataVersion = new SerializableByte(version);
            // The supplied values object is assigned directly rather than wrapped.
            SavedLogged = vals;
        }
        public SerializableByte LoggedDataVersion { get; set; }
        public PCA400DerivedValues SavedLogged { get; set; }
        public void Deserialize(BinaryReader reader)
        {
            // The version byte is read first and is not consulted when reading the block that
            // follows.
            LoggedDataVersion.Deserialize(reader);
            SavedLogged.Deserialize(reader);
        }
        public void Serialize(BinaryWriter writer)
        {
            LoggedDataVersion.Serialize(writer);
            SavedLogged.Serialize(writer);
        }
    }

    /// <summary>
    /// 2.3.14
    /// </summary>
    public class FSAvailableSpacePayload : ISerializable
    {
        public FSAvailableSpacePayload()
        {
            Capacity = new SerializableUInt16();
            NumAvailable = new SerializableUInt16();
            IsSpaceAvailable = new SerializableBool();
        }
        /// <summary>
        /// total maps to Capacity, unused to NumAvailable and available to IsSpaceAvailable. The
        /// flag is stored as given, not computed from the two counts.
        /// </summary>
        public FSAvailableSpacePayload(ushort total, ushort unused, bool available)
        {
            Capacity = new SerializableUInt16(total);
            NumAvailable = new SerializableUInt16(unused);
            IsSpaceAvailable = new SerializableBool(available);
        }
        public SerializableUInt16 Capacity { get; set; }
        public SerializableUInt16 NumAvailable { get; set; }
        public SerializableBool IsSpaceAvailable { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            // Wire order is capacity, available count, then flag. ToString prints them in a
            // different order, which does not change the bytes.
            Capacity.Deserialize(reader);
            NumAvailable.Deserialize(reader);
            IsSpaceAvailable.Deserialize(reader);
        }
        public void Serialize(BinaryWriter writer)
        {
            Capacity.Serialize(writer);
            NumAvailable.Serialize(writer);
            IsSpaceAvailable.Serialize(writer);
        }
        public override string ToString()
        {
            return String.Format("IsSpaceAvailable({0}), Total Capacity({1}), Unused Nodes({2}))", IsSpaceAvailable, Capacity, NumAvailable);
        }
    }
}
