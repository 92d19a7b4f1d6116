/*
 * Defines four protobuf message classes: PickUnit holds one object's unsigned id, three signed
 * coordinates and an unsigned item id; Pick and PickAck each hold an int Type, a repeated list of
 * PickUnit and one more scalar; OneSkillData holds six signed skill values. Each class writes
 * every non-zero field as a one-byte tag followed by a varint, sizes that output in CalculateSize
 * with the same zero checks, and parses by looping over tags in MergeFrom(CodedInputStream) until
 * ReadTag returns 0. Pick and PickAck decode their nested units through PickUnit's shared Parser,
 * so each unit is read by PickUnit's own stream MergeFrom. Tags a class doesn't handle are kept in
 * an unknown-field set and written back after the known fields, so that data survives a read and
 * re-send.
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
/// Every field is a proto3 scalar, so its zero value and its absence look the same on the wire and
/// in memory. Pick and PickAck own lists of these units.
/// </summary>
public sealed class PickUnit : pb::IMessage<PickUnit> {
  /// <summary>
  /// The factory gives each parse a fresh empty unit. Pick and PickAck pass this parser into their
  /// list codecs, so every nested unit is built here.
  /// </summary>
  private static readonly pb::MessageParser<PickUnit> _parser = new pb::MessageParser<PickUnit>(() => new PickUnit());
  /// <summary>
  /// Stays null until an unhandled tag arrives. Every method null-checks it before use, so null
  /// acts as an empty set.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<PickUnit> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Selects entry 53 of the reflection descriptor's message list by position, so this index and
    // the 54, 55 and 56 used below depend on the order of that list. JsonFormatter reads field
    // names through this descriptor.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[53]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public PickUnit() {
  }

  /// <summary>
  /// Copies the five scalars by value and passes the unknown set through UnknownFieldSet.Clone. A
  /// new field must also be copied here, because Clone relies on this constructor.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public PickUnit(PickUnit other) : this() {
    objID_ = other.objID_;
    objPosX_ = other.objPosX_;
    objPosY_ = other.objPosY_;
    objPosH_ = other.objPosH_;
    itemId_ = other.itemId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public PickUnit Clone() {
    return new PickUnit(this);
  }

  /// <summary>Field number for the "ObjID" field.</summary>
  public const int ObjIDFieldNumber = 1;
  /// <summary>
  /// Field 1, an unsigned varint. Because 0 is both the default and the "not sent" state, a
  /// receiver can't tell an id of 0 from a missing id.
  /// </summary>
  private uint objID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ObjID {
    get { return objID_; }
    set {
      objID_ = value;
    }
  }

  /// <summary>Field number for the "objPosX" field.</summary>
  public const int ObjPosXFieldNumber = 2;
  /// <summary>
  /// Field 2 is written as a plain int32 varint, not zigzag, so a negative coordinate such as -1
  /// costs ten bytes on the wire.
  /// </summary>
  private int objPosX_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int ObjPosX {
    get { return objPosX_; }
    set {
      objPosX_ = value;
    }
  }

  /// <summary>Field number for the "objPosY" field.</summary>
  public const int ObjPosYFieldNumber = 3;
  private int objPosY_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int ObjPosY {
    get { return objPosY_; }
    set {
      objPosY_ = value;
    }
  }

  /// <summary>Field number for the "objPosH" field.</summary>
  public const int ObjPosHFieldNumber = 4;
  /// <summary>
  /// Field 4 follows the same zero-skipping and negative-size rules as objPosX_.
  /// </summary>
  private int objPosH_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int ObjPosH {
    get { return objPosH_; }
    set {
      objPosH_ = value;
    }
  }

  /// <summary>Field number for the "itemId" field.</summary>
  public const int ItemIdFieldNumber = 5;
  /// <summary>
  /// Field 5 is the last known tag here: 5 &lt;&lt; 3 with wire type 0 gives 40.
  /// </summary>
  private uint itemId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ItemId {
    get { return itemId_; }
    set {
      itemId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as PickUnit);
  }

  /// <summary>
  /// Compares fields in declaration order and stops at the first mismatch. The unknown sets are
  /// compared last with object.Equals, so two messages whose sets are both null count as equal.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(PickUnit other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (ObjID != other.ObjID) return false;
    if (ObjPosX != other.ObjPosX) return false;
    if (ObjPosY != other.ObjPosY) return false;
    if (ObjPosH != other.ObjPosH) return false;
    if (ItemId != other.ItemId) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each non-zero field, so zeros leave it unchanged, in
    // line with Equals. Equal values cancel: ObjID = 5 with ItemId = 5 gives 1 ^ 5 ^ 5 = 1, the
    // same hash as an empty unit, which a hash is allowed to do.
    int hash = 1;
    if (ObjID != 0) hash ^= ObjID.GetHashCode();
    if (ObjPosX != 0) hash ^= ObjPosX.GetHashCode();
    if (ObjPosY != 0) hash ^= ObjPosY.GetHashCode();
    if (ObjPosH != 0) hash ^= ObjPosH.GetHashCode();
    if (ItemId != 0) hash ^= ItemId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    // Produces JSON-style text of the current field values for logging.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Writes fields in field-number order and skips any zero. Each tag is the field number shifted
  /// left by 3 with wire type 0, so 8, 16, 24, 32 and 40 stand for fields 1 to 5. Unknown fields
  /// come after all known ones.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (ObjID != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(ObjID);
    }
    if (ObjPosX != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(ObjPosX);
    }
    if (ObjPosY != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(ObjPosY);
    }
    if (ObjPosH != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(ObjPosH);
    }
    if (ItemId != 0) {
      output.WriteRawTag(40);
      output.WriteUInt32(ItemId);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (ObjID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
    }
    if (ObjPosX != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ObjPosX);
    }
    if (ObjPosY != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ObjPosY);
    }
    if (ObjPosH != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ObjPosH);
    }
    if (ItemId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ItemId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Overwrites only the fields that are non-zero in other, so a merge can never reset a field to
  /// 0. Example: merging {ObjPosX = 0, ItemId = 7} into {ObjPosX = 3, ItemId = 2} gives ObjPosX =
  /// 3, ItemId = 7. A null other is ignored.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(PickUnit other) {
    if (other == null) {
      return;
    }
    if (other.ObjID != 0) {
      ObjID = other.ObjID;
    }
    if (other.ObjPosX != 0) {
      ObjPosX = other.ObjPosX;
    }
    if (other.ObjPosY != 0) {
      ObjPosY = other.ObjPosY;
    }
    if (other.ObjPosH != 0) {
      ObjPosH = other.ObjPosH;
    }
    if (other.ItemId != 0) {
      ItemId = other.ItemId;
    }
    // Adds other's unknown fields to this set instead of replacing it.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Reads tags until ReadTag returns 0, which marks the end of the input or of the caller's limit
  /// for a nested message. A field that repeats keeps its last value, and fields absent from the
  /// stream keep their current values. Parse into a fresh instance to get only the stream's
  /// contents.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag not matched below goes into the unknown set instead of failing. This includes
          // a known field number sent with another wire type, such as field 1 as tag 10.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          ObjID = input.ReadUInt32();
          break;
        }
        case 16: {
          ObjPosX = input.ReadInt32();
          break;
        }
        case 24: {
          ObjPosY = input.ReadInt32();
          break;
        }
        case 32: {
          ObjPosH = input.ReadInt32();
          break;
        }
        case 40: {
          ItemId = input.ReadUInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Holds an int Type, any number of PickUnit entries and an unsigned PickRoleID. Its wire layout
/// matches PickAck's, except that field 3 is uint here and int there.
/// </summary>
public sealed class Pick : pb::IMessage<Pick> {
  private static readonly pb::MessageParser<Pick> _parser = new pb::MessageParser<Pick>(() => new Pick());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<Pick> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[54]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public Pick() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public Pick(Pick other) : this() {
    type_ = other.type_;
    // Gives the copy its own list from RepeatedField.Clone, so adding or removing units on the
    // clone leaves this list unchanged. Assigning the readonly field is allowed because this is a
    // constructor, and it replaces the list built by the field initializer.
    list_ = other.list_.Clone();
    pickRoleID_ = other.pickRoleID_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public Pick Clone() {
    return new Pick(this);
  }

  /// <summary>Field number for the "Type" field.</summary>
  public const int TypeFieldNumber = 1;
  private int type_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "list" field.</summary>
  public const int ListFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2 with wire type 2, length-delimited. Each unit is written as its own tagged,
  /// length-prefixed PickUnit and parsed back through PickUnit.Parser.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.PickUnit> _repeated_list_codec
      = pb::FieldCodec.ForMessage(18, global::NetCmd.PickUnit.Parser);
  /// <summary>
  /// Readonly and exposed only through a getter, so callers fill it with Add instead of assigning a
  /// new list. It is never null, and an empty list writes no bytes.
  /// </summary>
  private readonly pbc::RepeatedField<global::NetCmd.PickUnit> list_ = new pbc::RepeatedField<global::NetCmd.PickUnit>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.PickUnit> List {
    get { return list_; }
  }

  /// <summary>Field number for the "PickRoleID" field.</summary>
  public const int PickRoleIDFieldNumber = 3;
  /// <summary>
  /// Field 3, unsigned; a value of 0 is not sent.
  /// </summary>
  private uint pickRoleID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint PickRoleID {
    get { return pickRoleID_; }
    set {
      pickRoleID_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as Pick);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(Pick other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Type != other.Type) return false;
    // RepeatedField.Equals compares the counts and then each pair of elements in order, so the
    // same units in a different order make the messages unequal.
    if(!list_.Equals(other.list_)) return false;
    if (PickRoleID != other.PickRoleID) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (Type != 0) hash ^= Type.GetHashCode();
    // The list's hash is XORed in even when the list is empty. This stays consistent with Equals
    // because two empty lists hash the same.
    hash ^= list_.GetHashCode();
    if (PickRoleID != 0) hash ^= PickRoleID.GetHashCode();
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
    if (Type != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Type);
    }
    // Emits one tag-18 record per unit, placed between fields 1 and 3 so the output stays in
    // field-number order.
    list_.WriteTo(output, _repeated_list_codec);
    if (PickRoleID != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(PickRoleID);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Type != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
    }
    // For each unit, adds its tag byte, its length prefix and the unit's own CalculateSize.
    // Example: a unit with only ObjID = 1 has size 2, so it costs 1 + 1 + 2 = 4 bytes.
    size += list_.CalculateSize(_repeated_list_codec);
    if (PickRoleID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PickRoleID);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(Pick other) {
    if (other == null) {
      return;
    }
    if (other.Type != 0) {
      Type = other.Type;
    }
    // Appends other's units after this list instead of replacing them: merging a Pick with 2 units
    // into one with 3 leaves 5. Type and PickRoleID follow the non-zero rule.
    list_.Add(other.list_);
    if (other.PickRoleID != 0) {
      PickRoleID = other.PickRoleID;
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
          Type = input.ReadInt32();
          break;
        }
        // Each tag-18 occurrence reads one length-prefixed unit and appends it. Units keep their
        // stream order, and repeated parses into the same Pick accumulate units.
        case 18: {
          list_.AddEntriesFrom(input, _repeated_list_codec);
          break;
        }
        case 24: {
          PickRoleID = input.ReadUInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Holds the same Type and PickUnit list as Pick, with a signed Ret as field 3 instead of
/// PickRoleID. Ret is written as int32, so a negative Ret costs ten bytes and a zero Ret is not
/// sent at all.
/// </summary>
public sealed class PickAck : pb::IMessage<PickAck> {
  private static readonly pb::MessageParser<PickAck> _parser = new pb::MessageParser<PickAck>(() => new PickAck());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<PickAck> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[55]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public PickAck() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public PickAck(PickAck other) : this() {
    type_ = other.type_;
    list_ = other.list_.Clone();
    ret_ = other.ret_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public PickAck Clone() {
    return new PickAck(this);
  }

  /// <summary>Field number for the "Type" field.</summary>
  public const int TypeFieldNumber = 1;
  private int type_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "list" field.</summary>
  public const int ListFieldNumber = 2;
  /// <summary>
  /// A separate codec object from Pick's but with the same tag 18 and parser, so a unit list
  /// encoded by either class decodes in the other.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.PickUnit> _repeated_list_codec
      = pb::FieldCodec.ForMessage(18, global::NetCmd.PickUnit.Parser);
  private readonly pbc::RepeatedField<global::NetCmd.PickUnit> list_ = new pbc::RepeatedField<global::NetCmd.PickUnit>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.PickUnit> List {
    get { return list_; }
  }

  /// <summary>Field number for the "ret" field.</summary>
  public const int RetFieldNumber = 3;
  /// <summary>
  /// Field 3, signed. Since 0 isn't written, a receiver treats a missing Ret and a Ret of 0 the
  /// same way.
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
    return Equals(other as PickAck);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(PickAck other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Type != other.Type) return false;
    if(!list_.Equals(other.list_)) return false;
    if (Ret != other.Ret) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (Type != 0) hash ^= Type.GetHashCode();
    hash ^= list_.GetHashCode();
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
    if (Type != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Type);
    }
    list_.WriteTo(output, _repeated_list_codec);
    if (Ret != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(Ret);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Type != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
    }
    size += list_.CalculateSize(_repeated_list_codec);
    if (Ret != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(PickAck other) {
    if (other == null) {
      return;
    }
    if (other.Type != 0) {
      Type = other.Type;
    }
    // Like Pick, this appends instead of replacing. Clear List before merging to end up with only
    // other's units.
    list_.Add(other.list_);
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
          Type = input.ReadInt32();
          break;
        }
        case 18: {
          list_.AddEntriesFrom(input, _repeated_list_codec);
          break;
        }
        case 24: {
          // Reads field 3 as signed. A uint PickRoleID above int.MaxValue, decoded through this
          // class, keeps its low 32 bits and comes out negative.
          Ret = input.ReadInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Holds six signed ints for one skill as fields 1 to 6. None is nested or repeated, so copying,
/// comparing and merging all work field by field on values.
/// </summary>
public sealed class OneSkillData : pb::IMessage<OneSkillData> {
  private static readonly pb::MessageParser<OneSkillData> _parser = new pb::MessageParser<OneSkillData>(() => new OneSkillData());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<OneSkillData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[56]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OneSkillData() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OneSkillData(OneSkillData other) : this() {
    skillId_ = other.skillId_;
    skillLevel_ = other.skillLevel_;
    skillExp_ = other.skillExp_;
    skillCd_ = other.skillCd_;
    lastAttackCd_ = other.lastAttackCd_;
    skillLearnLevel_ = other.skillLearnLevel_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public OneSkillData Clone() {
    return new OneSkillData(this);
  }

  /// <summary>Field number for the "SkillId" field.</summary>
  public const int SkillIdFieldNumber = 1;
  private int skillId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int SkillId {
    get { return skillId_; }
    set {
      skillId_ = value;
    }
  }

  /// <summary>Field number for the "SkillLevel" field.</summary>
  public const int SkillLevelFieldNumber = 2;
  private int skillLevel_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int SkillLevel {
    get { return skillLevel_; }
    set {
      skillLevel_ = value;
    }
  }

  /// <summary>Field number for the "SkillExp" field.</summary>
  public const int SkillExpFieldNumber = 3;
  private int skillExp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int SkillExp {
    get { return skillExp_; }
    set {
      skillExp_ = value;
    }
  }

  /// <summary>Field number for the "SkillCd" field.</summary>
  public const int SkillCdFieldNumber = 4;
  private int skillCd_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int SkillCd {
    get { return skillCd_; }
    set {
      skillCd_ = value;
    }
  }

  /// <summary>Field number for the "LastAttackCd" field.</summary>
  public const int LastAttackCdFieldNumber = 5;
  /// <summary>
  /// Field 5, tag 40. Any sign is accepted, and as with the other fields a value of 0 can't be told
  /// apart from an absent one.
  /// </summary>
  private int lastAttackCd_;
  /// <summary>
  /// 上次使用时间
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int LastAttackCd {
    get { return lastAttackCd_; }
    set {
      lastAttackCd_ = value;
    }
  }

  /// <summary>Field number for the "SkillLearnLevel" field.</summary>
  public const int SkillLearnLevelFieldNumber = 6;
  /// <summary>
  /// Field 6, tag 48 = 6 &lt;&lt; 3, is the highest field number in these messages. Field numbers
  /// up to 15 fit a one-byte tag, which is why every size step adds exactly 1.
  /// </summary>
  private int skillLearnLevel_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int SkillLearnLevel {
    get { return skillLearnLevel_; }
    set {
      skillLearnLevel_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as OneSkillData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(OneSkillData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (SkillId != other.SkillId) return false;
    if (SkillLevel != other.SkillLevel) return false;
    if (SkillExp != other.SkillExp) return false;
    if (SkillCd != other.SkillCd) return false;
    if (LastAttackCd != other.LastAttackCd) return false;
    if (SkillLearnLevel != other.SkillLearnLevel) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (SkillId != 0) hash ^= SkillId.GetHashCode();
    if (SkillLevel != 0) hash ^= SkillLevel.GetHashCode();
    if (SkillExp != 0) hash ^= SkillExp.GetHashCode();
    if (SkillCd != 0) hash ^= SkillCd.GetHashCode();
    if (LastAttackCd != 0) hash ^= LastAttackCd.GetHashCode();
    if (SkillLearnLevel != 0) hash ^= SkillLearnLevel.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Emits fields 1 to 6 in order and skips any zero. Example: a skill with only SkillId = 1001 and
  /// SkillLevel = 3 writes tag 8, two varint bytes for 1001, tag 16, then one byte for 3, five
  /// bytes in all.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (SkillId != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(SkillId);
    }
    if (SkillLevel != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(SkillLevel);
    }
    if (SkillExp != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(SkillExp);
    }
    if (SkillCd != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(SkillCd);
    }
    if (LastAttackCd != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(LastAttackCd);
    }
    if (SkillLearnLevel != 0) {
      output.WriteRawTag(48);
      output.WriteInt32(SkillLearnLevel);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  /// <summary>
  /// Counts the same bytes WriteTo writes: the skill above gives 1 + 2 + 1 + 1 = 5. A negative
  /// SkillExp alone would add 11.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (SkillId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillId);
    }
    if (SkillLevel != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillLevel);
    }
    if (SkillExp != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillExp);
    }
    if (SkillCd != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillCd);
    }
    if (LastAttackCd != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(LastAttackCd);
    }
    if (SkillLearnLevel != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(SkillLearnLevel);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Only non-zero fields of other overwrite this message. A merge can't carry a zero, so to reset
  /// SkillCd or LastAttackCd to 0, assign the property directly.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(OneSkillData other) {
    if (other == null) {
      return;
    }
    if (other.SkillId != 0) {
      SkillId = other.SkillId;
    }
    if (other.SkillLevel != 0) {
      SkillLevel = other.SkillLevel;
    }
    if (other.SkillExp != 0) {
      SkillExp = other.SkillExp;
    }
    if (other.SkillCd != 0) {
      SkillCd = other.SkillCd;
    }
    if (other.LastAttackCd != 0) {
      LastAttackCd = other.LastAttackCd;
    }
    if (other.SkillLearnLevel != 0) {
      SkillLearnLevel = other.SkillLearnLevel;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Every handled case is a plain varint, so only tags 8 through 48 in steps of 8 are read as
    // fields. Anything else, including a length-delimited form of these same fields, is kept as
    // unknown.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          SkillId = input.ReadInt32();
          break;
        }
        case 16: {
          SkillLevel = input.ReadInt32();
          break;
        }
        case 24: {
          SkillExp = input.ReadInt32();
          break;
        }
        case 32: {
          SkillCd = input.ReadInt32();
          break;
        }
        case 40: {
          LastAttackCd = input.ReadInt32();
          break;
        }
        case 48: {
          SkillLearnLevel = input.ReadInt32();
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
