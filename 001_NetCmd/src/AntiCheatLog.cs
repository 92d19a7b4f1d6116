/*
 * Defines five message types that travel in protocol buffer wire format: AntiCheatLog,
 * ObjNameColor, latticeAppr, NewTaoTaoLeReq and NewTaoTaoLeRet. Each type keeps its own field
 * values plus an _unknownFields set. Callers size a message with CalculateSize and emit it with
 * WriteTo, and the static Parser builds an empty instance and fills it through
 * MergeFrom(CodedInputStream), which loops over wire tags. Scalar fields at their default (zero or
 * the empty string) are never written, so a receiver cannot tell an unset field from one set to
 * zero. NewTaoTaoLeReq nests latticeAppr entries and NewTaoTaoLeRet nests ItemInfo entries through
 * repeated fields, each with one static codec, and each Descriptor is picked by fixed position,
 * 473 through 477, in NetcmdSunReflection.Descriptor.MessageTypes.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  #region Messages

  /// <summary>
  /// Pairs an int Key (field 1) with a string Value (field 2); both start at their defaults of zero
  /// and the empty string, and neither is put on the wire in that state.
  /// </summary>
  public sealed class AntiCheatLog : pb::IMessage<AntiCheatLog> {
    /// <summary>
    /// Shared by every caller through Parser; its factory lambda supplies the empty AntiCheatLog
    /// that parsing then fills through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<AntiCheatLog> _parser = new pb::MessageParser<AntiCheatLog>(() => new AntiCheatLog());
    /// <summary>
    /// Keeps fields whose tags this class does not match, so they are written back out by WriteTo;
    /// it is null until a merge or clone assigns it, and every method checks for that.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AntiCheatLog> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 473 selects this message's entry from the file-level descriptor's list of message
      // types.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[473]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AntiCheatLog() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AntiCheatLog(AntiCheatLog other) : this() {
      // Both scalars are copied directly; strings are immutable, so sharing value_ with the source
      // cannot let a change in one message show up in the other.
      key_ = other.key_;
      value_ = other.value_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AntiCheatLog Clone() {
      return new AntiCheatLog(this);
    }

    /// <summary>Field number for the "key" field.</summary>
    public const int KeyFieldNumber = 1;
    private int key_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Key {
      get { return key_; }
      set {
        key_ = value;
      }
    }

    /// <summary>Field number for the "value" field.</summary>
    public const int ValueFieldNumber = 2;
    /// <summary>
    /// Starts as the empty string rather than null, which lets WriteTo, CalculateSize and
    /// GetHashCode read Value.Length with no null check; the setter keeps that invariant.
    /// </summary>
    private string value_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Value {
      get { return value_; }
      set {
        // A null assignment throws ArgumentNullException; assign the empty string to clear the
        // field instead.
        value_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // A null argument, or an object of another type, turns into null through the as cast and so
      // compares unequal.
      return Equals(other as AntiCheatLog);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(AntiCheatLog other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Key != other.Key) return false;
      if (Value != other.Value) return false;
      // The static object.Equals returns true when both sets are null, so two messages that never
      // saw an unknown tag still compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-default field; for Key = 5, an empty Value and no unknown
      // fields, Int32.GetHashCode gives 5 and the result is 1 ^ 5 = 4.
      int hash = 1;
      // Skipping zero keeps the hash in step with Equals, because an unset Key and a Key of 0 are
      // the same value.
      if (Key != 0) hash ^= Key.GetHashCode();
      if (Value.Length != 0) hash ^= Value.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Produces a JSON rendering for logs and debugging, not a form meant to be parsed back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Key != 0) {
        // Tag 8 is (1 << 3) | 0: field 1 with wire type 0, a varint.
        output.WriteRawTag(8);
        output.WriteInt32(Key);
      }
      if (Value.Length != 0) {
        // Tag 18 is (2 << 3) | 2: field 2, length-delimited, so WriteString emits the UTF-8 byte
        // count before the bytes.
        output.WriteRawTag(18);
        output.WriteString(Value);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones, in the form they were read.
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Must add up to exactly what WriteTo emits. Example: Key = 300 needs a 2-byte varint plus
      // the 1-byte tag, giving 3, while a negative Key is sign-extended to 10 varint bytes, giving
      // 11.
      int size = 0;
      if (Key != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Key);
      }
      if (Value.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so Value "ab" adds 1
        // for the tag, 1 for the length and 2 for the bytes, 4 in all.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Value);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(AntiCheatLog other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite: merging from a message whose Key is 0 leaves this Key
      // as it was, so a merge can never reset a field to zero or empty.
      if (other.Key != 0) {
        Key = other.Key;
      }
      if (other.Value.Length != 0) {
        Value = other.Value;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; when the same field
      // appears twice, the later value overwrites the earlier one.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not matched below lands here, including field 1 or 2 sent with an unexpected
            // wire type, since the tag value carries the wire type as well as the field number.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Key = input.ReadInt32();
            break;
          }
          case 18: {
            Value = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries two unsigned 32-bit values, ObjID (field 1) and NameColor (field 2), both encoded as
  /// plain varints with no sign handling.
  /// </summary>
  public sealed class ObjNameColor : pb::IMessage<ObjNameColor> {
    private static readonly pb::MessageParser<ObjNameColor> _parser = new pb::MessageParser<ObjNameColor>(() => new ObjNameColor());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ObjNameColor> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 474 in the same descriptor list as the other messages here.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[474]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ObjNameColor() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ObjNameColor(ObjNameColor other) : this() {
      objID_ = other.objID_;
      nameColor_ = other.nameColor_;
      // Besides the two scalars, the unknown-field set is the only state, and it goes through
      // UnknownFieldSet.Clone rather than being shared with the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ObjNameColor Clone() {
      return new ObjNameColor(this);
    }

    /// <summary>Field number for the "ObjID" field.</summary>
    public const int ObjIDFieldNumber = 1;
    /// <summary>
    /// Zero is both the starting value and the value that WriteTo and MergeFrom treat as unset.
    /// </summary>
    private uint objID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint ObjID {
      get { return objID_; }
      set {
        // Any uint is accepted; no range check is made.
        objID_ = value;
      }
    }

    /// <summary>Field number for the "NameColor" field.</summary>
    public const int NameColorFieldNumber = 2;
    private uint nameColor_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint NameColor {
      get { return nameColor_; }
      set {
        nameColor_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ObjNameColor);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ObjNameColor other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjID != other.ObjID) return false;
      if (NameColor != other.NameColor) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // uint.GetHashCode returns the same bits as an int, so ObjID = 7 with every other field at
      // its default gives 1 ^ 7 = 6.
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      if (NameColor != 0) hash ^= NameColor.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjID != 0) {
        output.WriteRawTag(8);
        // As an unsigned varint, a value takes one byte per 7 bits, so anything at or above 2^28
        // needs 5 bytes and none needs more.
        output.WriteUInt32(ObjID);
      }
      if (NameColor != 0) {
        // Tag 16 is (2 << 3) | 0: field 2 as a varint, unlike AntiCheatLog's field 2, which is a
        // string under tag 18.
        output.WriteRawTag(16);
        output.WriteUInt32(NameColor);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (ObjID != 0) {
        // ObjID = 127 adds 1 + 1 = 2 bytes, while ObjID = 128 crosses the one-byte varint limit
        // and adds 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (NameColor != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(NameColor);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ObjNameColor other) {
      if (other == null) {
        return;
      }
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      // A zero NameColor in the source is treated as absent and does not overwrite this one.
      if (other.NameColor != 0) {
        NameColor = other.NameColor;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Fields this class does not match are kept so they survive a parse followed by a
            // write.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            ObjID = input.ReadUInt32();
            break;
          }
          // A NameColor arriving length-delimited, as tag 18, would not match here and would fall
          // into default.
          case 16: {
            NameColor = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Wraps a single int, Latticeid, at field 1; it is the element type of
  /// NewTaoTaoLeReq.Latticelist, where each instance travels as its own length-delimited record.
  /// </summary>
  public sealed class latticeAppr : pb::IMessage<latticeAppr> {
    private static readonly pb::MessageParser<latticeAppr> _parser = new pb::MessageParser<latticeAppr>(() => new latticeAppr());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<latticeAppr> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 475 in the shared descriptor list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[475]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public latticeAppr() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public latticeAppr(latticeAppr other) : this() {
      latticeid_ = other.latticeid_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public latticeAppr Clone() {
      return new latticeAppr(this);
    }

    /// <summary>Field number for the "latticeid" field.</summary>
    public const int LatticeidFieldNumber = 1;
    /// <summary>
    /// Defaults to zero, which also means no bytes are written for it.
    /// </summary>
    private int latticeid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Latticeid {
      get { return latticeid_; }
      set {
        latticeid_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as latticeAppr);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(latticeAppr other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With one field, equality comes down to Latticeid and the unknown-field sets.
      if (Latticeid != other.Latticeid) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // For Latticeid = 2 and nothing else set, the hash is 1 ^ 2 = 3.
      if (Latticeid != 0) hash ^= Latticeid.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // An instance with Latticeid = 0 and no unknown fields writes nothing at all, yet inside a
      // parent list it still shows up as tag 34 followed by a zero length.
      if (Latticeid != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Latticeid);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Latticeid != 0) {
        // Latticeid = 1 gives 1 tag byte plus 1 varint byte, so 2.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Latticeid);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(latticeAppr other) {
      if (other == null) {
        return;
      }
      // As in the other messages, a zero Latticeid from the source does not overwrite this one.
      if (other.Latticeid != 0) {
        Latticeid = other.Latticeid;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until the end of the input; when the instance is nested, the parent's codec limits
      // that input to the element's own length-delimited bytes.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          // Tag 8 is field 1 as a varint, the only tag this message matches.
          case 8: {
            Latticeid = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Request carrying three ints, Poolid, Times and Buy (fields 1 to 3), plus a repeated list of
  /// latticeAppr entries at field 4.
  /// </summary>
  public sealed class NewTaoTaoLeReq : pb::IMessage<NewTaoTaoLeReq> {
    private static readonly pb::MessageParser<NewTaoTaoLeReq> _parser = new pb::MessageParser<NewTaoTaoLeReq>(() => new NewTaoTaoLeReq());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NewTaoTaoLeReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 476 in the shared descriptor list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[476]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTaoTaoLeReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTaoTaoLeReq(NewTaoTaoLeReq other) : this() {
      poolid_ = other.poolid_;
      times_ = other.times_;
      buy_ = other.buy_;
      // RepeatedField.Clone gives the copy its own list, so adding or removing entries in one
      // message's Latticelist leaves the other's list as it was.
      latticelist_ = other.latticelist_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTaoTaoLeReq Clone() {
      return new NewTaoTaoLeReq(this);
    }

    /// <summary>Field number for the "poolid" field.</summary>
    public const int PoolidFieldNumber = 1;
    private int poolid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Poolid {
      get { return poolid_; }
      set {
        poolid_ = value;
      }
    }

    /// <summary>Field number for the "times" field.</summary>
    public const int TimesFieldNumber = 2;
    /// <summary>
    /// Field 2; zero is the default and is never written.
    /// </summary>
    private int times_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Times {
      get { return times_; }
      set {
        times_ = value;
      }
    }

    /// <summary>Field number for the "buy" field.</summary>
    public const int BuyFieldNumber = 3;
    /// <summary>
    /// Field 3; like the other scalars it is only sent when non-zero.
    /// </summary>
    private int buy_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Buy {
      get { return buy_; }
      set {
        buy_ = value;
      }
    }

    /// <summary>Field number for the "latticelist" field.</summary>
    public const int LatticelistFieldNumber = 4;
    /// <summary>
    /// One codec per repeated field, shared by WriteTo, CalculateSize and MergeFrom; 34 is (4
    /// &lt;&lt; 3) | 2, field 4 length-delimited, and latticeAppr.Parser builds each element as it
    /// is read.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.latticeAppr> _repeated_latticelist_codec
        = pb::FieldCodec.ForMessage(34, global::NetCmd.latticeAppr.Parser);
    /// <summary>
    /// Readonly and created along with the message, so Latticelist is never null; since it has no
    /// setter, callers change its contents in place.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.latticeAppr> latticelist_ = new pbc::RepeatedField<global::NetCmd.latticeAppr>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::NetCmd.latticeAppr> Latticelist {
      get { return latticelist_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as NewTaoTaoLeReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(NewTaoTaoLeReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Poolid != other.Poolid) return false;
      if (Times != other.Times) return false;
      if (Buy != other.Buy) return false;
      // RepeatedField.Equals compares elements pairwise in order, so the same entries in a
      // different order make two requests unequal.
      if (!latticelist_.Equals(other.latticelist_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Poolid != 0) hash ^= Poolid.GetHashCode();
      if (Times != 0) hash ^= Times.GetHashCode();
      if (Buy != 0) hash ^= Buy.GetHashCode();
      // The list is folded in with no emptiness check, because the field itself is never null.
      hash ^= latticelist_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Poolid != 0) {
        output.WriteRawTag(8);
        // Fields go out in field-number order: 8 for Poolid, 16 for Times, 24 for Buy, then the
        // list.
        output.WriteInt32(Poolid);
      }
      if (Times != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Times);
      }
      if (Buy != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Buy);
      }
      // Writes one tag-34 record per element, each prefixed with that element's size; an empty
      // list writes nothing.
      latticelist_.WriteTo(output, _repeated_latticelist_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Poolid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Poolid);
      }
      if (Times != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Times);
      }
      if (Buy != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Buy);
      }
      // Each element adds a tag byte, a length varint and its own size, so two entries with
      // Latticeid = 1 add 2 × (1 + 1 + 2) = 8.
      size += latticelist_.CalculateSize(_repeated_latticelist_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(NewTaoTaoLeReq other) {
      if (other == null) {
        return;
      }
      // Non-zero scalars from the source overwrite this message's values; zeros are ignored.
      if (other.Poolid != 0) {
        Poolid = other.Poolid;
      }
      if (other.Times != 0) {
        Times = other.Times;
      }
      if (other.Buy != 0) {
        Buy = other.Buy;
      }
      // The list is appended to, not replaced: merging a request holding two entries into one
      // holding three leaves five.
      latticelist_.Add(other.latticelist_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Fields may arrive in any order; each tag is dispatched on its own as it is read.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Poolid = input.ReadInt32();
            break;
          }
          case 16: {
            Times = input.ReadInt32();
            break;
          }
          case 24: {
            Buy = input.ReadInt32();
            break;
          }
          // Each tag-34 record adds one latticeAppr to the end of the list, so repeated tags
          // accumulate instead of overwriting as the scalar cases do.
          case 34: {
            latticelist_.AddEntriesFrom(input, _repeated_latticelist_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Reply carrying Poolid, Buy and Ret as ints (fields 1, 3 and 4) with a repeated list of
  /// ItemInfo entries at field 2, which sits between them in every method, following field-number
  /// order.
  /// </summary>
  public sealed class NewTaoTaoLeRet : pb::IMessage<NewTaoTaoLeRet> {
    private static readonly pb::MessageParser<NewTaoTaoLeRet> _parser = new pb::MessageParser<NewTaoTaoLeRet>(() => new NewTaoTaoLeRet());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NewTaoTaoLeRet> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 477 in the shared descriptor list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[477]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTaoTaoLeRet() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTaoTaoLeRet(NewTaoTaoLeRet other) : this() {
      poolid_ = other.poolid_;
      // The item list is cloned so the copy owns its own list; the three scalars are copied by
      // value.
      itemlist_ = other.itemlist_.Clone();
      buy_ = other.buy_;
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTaoTaoLeRet Clone() {
      return new NewTaoTaoLeRet(this);
    }

    /// <summary>Field number for the "poolid" field.</summary>
    public const int PoolidFieldNumber = 1;
    private int poolid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Poolid {
      get { return poolid_; }
      set {
        poolid_ = value;
      }
    }

    /// <summary>Field number for the "itemlist" field.</summary>
    public const int ItemlistFieldNumber = 2;
    /// <summary>
    /// 18 is (2 &lt;&lt; 3) | 2: field 2, length-delimited, one record per ItemInfo element, read
    /// back through ItemInfo.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.ItemInfo> _repeated_itemlist_codec
        = pb::FieldCodec.ForMessage(18, global::NetCmd.ItemInfo.Parser);
    /// <summary>
    /// Never null and has no setter, so callers fill the reply's items in place.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.ItemInfo> itemlist_ = new pbc::RepeatedField<global::NetCmd.ItemInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::NetCmd.ItemInfo> Itemlist {
      get { return itemlist_; }
    }

    /// <summary>Field number for the "buy" field.</summary>
    public const int BuyFieldNumber = 3;
    private int buy_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Buy {
      get { return buy_; }
      set {
        buy_ = value;
      }
    }

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 4;
    /// <summary>
    /// Field 4; a Ret of zero is never written, so a receiver reads an absent Ret as 0.
    /// </summary>
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as NewTaoTaoLeRet);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(NewTaoTaoLeRet other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Poolid != other.Poolid) return false;
      // The item lists must match element by element in the same order.
      if (!itemlist_.Equals(other.itemlist_)) return false;
      if (Buy != other.Buy) return false;
      if (Ret != other.Ret) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Poolid != 0) hash ^= Poolid.GetHashCode();
      hash ^= itemlist_.GetHashCode();
      if (Buy != 0) hash ^= Buy.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Poolid != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Poolid);
      }
      // Written second, between Poolid and Buy, so the byte layout follows field numbers; the
      // MergeFrom loop here accepts the fields in any order.
      itemlist_.WriteTo(output, _repeated_itemlist_codec);
      if (Buy != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Buy);
      }
      if (Ret != 0) {
        // Tag 32 is (4 << 3) | 0: field 4 as a varint.
        output.WriteRawTag(32);
        output.WriteInt32(Ret);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Poolid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Poolid);
      }
      // An empty item list adds nothing; otherwise each item adds its tag byte, length varint and
      // encoded size.
      size += itemlist_.CalculateSize(_repeated_itemlist_codec);
      if (Buy != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Buy);
      }
      if (Ret != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(NewTaoTaoLeRet other) {
      if (other == null) {
        return;
      }
      if (other.Poolid != 0) {
        Poolid = other.Poolid;
      }
      // Items from the source are appended after this message's own items; nothing is removed.
      itemlist_.Add(other.itemlist_);
      if (other.Buy != 0) {
        Buy = other.Buy;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Poolid = input.ReadInt32();
            break;
          }
          case 18: {
            // Each tag-18 record appends one ItemInfo, so items sent across several records all
            // end up in the list in arrival order.
            itemlist_.AddEntriesFrom(input, _repeated_itemlist_codec);
            break;
          }
          case 24: {
            Buy = input.ReadInt32();
            break;
          }
          case 32: {
            // A later Ret in the same input overwrites an earlier one, as with every scalar here.
            Ret = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion
}

#endregion Designer generated code
