/*
 * Defines six protobuf message classes in the NetCmd namespace: one holding a list of
 * RefMonsterInfo messages, one holding a selected slot number and an int-keyed map of ObjProperty
 * messages, and four small decoration messages that each carry an id, slot or position plus a Ret
 * integer. Every class follows the same cycle: the static Parser creates an empty instance and
 * fills it through MergeFrom(CodedInputStream), WriteTo encodes the fields in field-number order,
 * and CalculateSize predicts exactly the bytes WriteTo will emit. Scalars follow proto3 rules:
 * zero is the default, is never written, and is skipped when merging from another instance. Tags
 * the code does not recognise are kept in _unknownFields and written back out, so they survive a
 * parse-and-write round trip. Descriptor finds each type by its position in NetcmdSunReflection's
 * message list, so those indexes must match that list.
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
/// Wraps one repeated field, RefMonsterList, of RefMonsterInfo messages; an empty list writes
/// nothing, so a fresh instance encodes to zero bytes.
/// </summary>
public sealed class RefMonsterActivityInfo : pb::IMessage<RefMonsterActivityInfo> {
  /// <summary>
  /// Shared parser whose factory returns a fresh empty instance, which parsing then fills through
  /// MergeFrom(CodedInputStream).
  /// </summary>
  private static readonly pb::MessageParser<RefMonsterActivityInfo> _parser = new pb::MessageParser<RefMonsterActivityInfo>(() => new RefMonsterActivityInfo());
  /// <summary>
  /// Stays null until a parse meets an unrecognised tag or a merge brings some in; every use below
  /// checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// This attribute, repeated on every member, lets the debugger step over these members.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<RefMonsterActivityInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 510 must equal this type's position in NetcmdSunReflection's message list, otherwise
    // reflection and JSON formatting describe the wrong type.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[510]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RefMonsterActivityInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RefMonsterActivityInfo(RefMonsterActivityInfo other) : this() {
    // Clones the list instead of sharing it, so adding to or removing from the copy's list leaves
    // the original's list unchanged.
    refMonsterList_ = other.refMonsterList_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RefMonsterActivityInfo Clone() {
    return new RefMonsterActivityInfo(this);
  }

  /// <summary>Field number for the "refMonsterList" field.</summary>
  public const int RefMonsterListFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1 with wire type 2 (1 &lt;&lt; 3 | 2): each element is written as its own
  /// length-prefixed record, and this one codec serves reading, sizing and writing alike.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.RefMonsterInfo> _repeated_refMonsterList_codec
      = pb::FieldCodec.ForMessage(10, global::NetCmd.RefMonsterInfo.Parser);
  /// <summary>
  /// Readonly and exposed only through a getter, so the list is never null and callers fill or
  /// clear it in place.
  /// </summary>
  private readonly pbc::RepeatedField<global::NetCmd.RefMonsterInfo> refMonsterList_ = new pbc::RepeatedField<global::NetCmd.RefMonsterInfo>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.RefMonsterInfo> RefMonsterList {
    get { return refMonsterList_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as RefMonsterActivityInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(RefMonsterActivityInfo other) {
    // A null argument, or one of another type arriving through Equals(object), gives false; the
    // same reference returns true before any field is compared.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // RepeatedField equality compares counts and elements position by position, so the same
    // entries in a different order are unequal.
    if(!refMonsterList_.Equals(other.refMonsterList_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // Starts at 1 and XORs in each part; the list hash follows the list's contents, so an instance
    // changed while used as a dictionary key will no longer be found.
    int hash = 1;
    hash ^= refMonsterList_.GetHashCode();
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
    // Known fields go out first, then any preserved unknown fields, in the same order
    // CalculateSize counts them.
    refMonsterList_.WriteTo(output, _repeated_refMonsterList_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    // Counts a tag byte, a length prefix and the body for each element; it must agree with WriteTo
    // byte for byte because serialisation sizes its buffer from it.
    size += refMonsterList_.CalculateSize(_repeated_refMonsterList_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(RefMonsterActivityInfo other) {
    if (other == null) {
      return;
    }
    // Appends the other message's elements after this one's; nothing is replaced or deduplicated,
    // so merging the same instance twice doubles its entries.
    refMonsterList_.Add(other.refMonsterList_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop; reading stops only when the
    // input runs out, not after any particular field.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag not handled below, including field 1 sent with a different wire type, is
          // stored so it can be written back unchanged.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: {
          // Reads one element per tag-10 record and appends it; reading into a non-empty instance
          // extends its list instead of replacing it.
          refMonsterList_.AddEntriesFrom(input, _repeated_refMonsterList_codec);
          break;
        }
      }
    }
  }
}

/// <summary>
/// Holds a SelectSlot number as field 1 and ItemMap as field 2, a map from int keys to ObjProperty
/// messages.
/// </summary>
public sealed class DecorationAllData : pb::IMessage<DecorationAllData> {
  private static readonly pb::MessageParser<DecorationAllData> _parser = new pb::MessageParser<DecorationAllData>(() => new DecorationAllData());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DecorationAllData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[511]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationAllData() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationAllData(DecorationAllData other) : this() {
    // SelectSlot is copied by value and the map is cloned, so later edits to either instance's map
    // do not show in the other.
    selectSlot_ = other.selectSlot_;
    itemMap_ = other.itemMap_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationAllData Clone() {
    return new DecorationAllData(this);
  }

  /// <summary>Field number for the "selectSlot" field.</summary>
  public const int SelectSlotFieldNumber = 1;
  /// <summary>
  /// Proto3 scalar: 0 means unset, is never written, and cannot be passed on by
  /// MergeFrom(DecorationAllData).
  /// </summary>
  private uint selectSlot_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint SelectSlot {
    get { return selectSlot_; }
    set {
      selectSlot_ = value;
    }
  }

  /// <summary>Field number for the "itemMap" field.</summary>
  public const int ItemMapFieldNumber = 2;
  /// <summary>
  /// Each map entry is a length-delimited record with tag 18 (field 2, wire type 2) whose inner key
  /// uses tag 8 (field 1, int32 varint) and whose value uses tag 18 (field 2, message).
  /// </summary>
  private static readonly pbc::MapField<int, global::NetCmd.ObjProperty>.Codec _map_itemMap_codec
      = new pbc::MapField<int, global::NetCmd.ObjProperty>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::NetCmd.ObjProperty.Parser), 18);
  /// <summary>
  /// Never null; callers add or remove entries through ItemMap, since the field cannot be assigned
  /// a new map.
  /// </summary>
  private readonly pbc::MapField<int, global::NetCmd.ObjProperty> itemMap_ = new pbc::MapField<int, global::NetCmd.ObjProperty>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::MapField<int, global::NetCmd.ObjProperty> ItemMap {
    get { return itemMap_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as DecorationAllData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DecorationAllData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (SelectSlot != other.SelectSlot) return false;
    // Map equality compares keys and their values without regard to insertion order.
    if (!ItemMap.Equals(other.ItemMap)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // A zero SelectSlot adds nothing to the hash, matching its absence from the encoding.
    if (SelectSlot != 0) hash ^= SelectSlot.GetHashCode();
    hash ^= ItemMap.GetHashCode();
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
    // Written only when non-zero: SelectSlot 5 becomes tag byte 8 then value byte 5, two bytes in
    // all, while 0 produces no bytes.
    if (SelectSlot != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(SelectSlot);
    }
    itemMap_.WriteTo(output, _map_itemMap_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (SelectSlot != 0) {
      // One byte covers tag 8 because tags below 128 fit in a single varint byte; SelectSlot 300
      // needs two value bytes, so this adds 3.
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SelectSlot);
    }
    size += itemMap_.CalculateSize(_map_itemMap_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(DecorationAllData other) {
    if (other == null) {
      return;
    }
    // A zero in other cannot be told apart from unset, so it never overwrites a non-zero
    // SelectSlot here.
    if (other.SelectSlot != 0) {
      SelectSlot = other.SelectSlot;
    }
    itemMap_.Add(other.itemMap_);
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
          // If tag 8 appears more than once, the last value read wins.
          SelectSlot = input.ReadUInt32();
          break;
        }
        case 18: {
          // Reads one entry record per tag; when a key repeats, the later entry's value replaces
          // the earlier one in the map.
          itemMap_.AddEntriesFrom(input, _map_itemMap_codec);
          break;
        }
      }
    }
  }
}

/// <summary>
/// Carries a signed Slot as field 1 and a Ret integer as field 2, both encoded as int32 varints.
/// </summary>
public sealed class DecorationChangeSlot : pb::IMessage<DecorationChangeSlot> {
  private static readonly pb::MessageParser<DecorationChangeSlot> _parser = new pb::MessageParser<DecorationChangeSlot>(() => new DecorationChangeSlot());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DecorationChangeSlot> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[512]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationChangeSlot() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationChangeSlot(DecorationChangeSlot other) : this() {
    slot_ = other.slot_;
    ret_ = other.ret_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationChangeSlot Clone() {
    return new DecorationChangeSlot(this);
  }

  /// <summary>Field number for the "slot" field.</summary>
  public const int SlotFieldNumber = 1;
  private int slot_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Slot {
    get { return slot_; }
    set {
      slot_ = value;
    }
  }

  /// <summary>Field number for the "ret" field.</summary>
  public const int RetFieldNumber = 2;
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
    return Equals(other as DecorationChangeSlot);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DecorationChangeSlot other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Slot != other.Slot) return false;
    if (Ret != other.Ret) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (Slot != 0) hash ^= Slot.GetHashCode();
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
    // Fields go out in field-number order, Slot with tag 8 then Ret with tag 16 (field 2, varint);
    // each is left out when 0.
    if (Slot != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Slot);
    }
    if (Ret != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(Ret);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Slot != 0) {
      // ComputeInt32Size sign-extends negatives to 64 bits, so a negative Slot costs 10 value
      // bytes: Slot -1 adds 11 here, while Slot 1 adds 2.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Slot);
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
  public void MergeFrom(DecorationChangeSlot other) {
    if (other == null) {
      return;
    }
    // Only non-zero values from other are copied, so merging an instance whose Ret is 0 leaves
    // this Ret as it was.
    if (other.Slot != 0) {
      Slot = other.Slot;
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
          // ReadInt32 is the counterpart of WriteInt32 in WriteTo, so negative Slot values
          // round-trip through their 10-byte form.
          Slot = input.ReadInt32();
          break;
        }
        case 16: {
          Ret = input.ReadInt32();
          break;
        }
      }
    }
  }
}

/// <summary>
/// Same layout as DecorationChangeSlot except that field 1 is the unsigned ObjID.
/// </summary>
public sealed class DecorationComposite : pb::IMessage<DecorationComposite> {
  private static readonly pb::MessageParser<DecorationComposite> _parser = new pb::MessageParser<DecorationComposite>(() => new DecorationComposite());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DecorationComposite> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[513]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationComposite() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationComposite(DecorationComposite other) : this() {
    objID_ = other.objID_;
    ret_ = other.ret_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationComposite Clone() {
    return new DecorationComposite(this);
  }

  /// <summary>Field number for the "objID" field.</summary>
  public const int ObjIDFieldNumber = 1;
  /// <summary>
  /// Unsigned, so its varint never exceeds 5 bytes, unlike the int32 Ret, which takes 10 when
  /// negative.
  /// </summary>
  private uint objID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ObjID {
    get { return objID_; }
    set {
      objID_ = value;
    }
  }

  /// <summary>Field number for the "ret" field.</summary>
  public const int RetFieldNumber = 2;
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
    return Equals(other as DecorationComposite);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DecorationComposite other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (ObjID != other.ObjID) return false;
    if (Ret != other.Ret) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (ObjID != 0) hash ^= ObjID.GetHashCode();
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
    if (ObjID != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(ObjID);
    }
    if (Ret != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(Ret);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (ObjID != 0) {
      // ObjID 200 needs two varint bytes because it is at least 128, so this adds 3.
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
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
  public void MergeFrom(DecorationComposite other) {
    if (other == null) {
      return;
    }
    if (other.ObjID != 0) {
      ObjID = other.ObjID;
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
          ObjID = input.ReadUInt32();
          break;
        }
        case 16: {
          Ret = input.ReadInt32();
          break;
        }
      }
    }
  }
}

/// <summary>
/// Three varint fields: ObjID as field 1 (uint32), Pos as field 2 (uint32) and Ret as field 3
/// (int32).
/// </summary>
public sealed class DecorationPutOn : pb::IMessage<DecorationPutOn> {
  private static readonly pb::MessageParser<DecorationPutOn> _parser = new pb::MessageParser<DecorationPutOn>(() => new DecorationPutOn());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DecorationPutOn> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[514]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationPutOn() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationPutOn(DecorationPutOn other) : this() {
    objID_ = other.objID_;
    pos_ = other.pos_;
    ret_ = other.ret_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationPutOn Clone() {
    return new DecorationPutOn(this);
  }

  /// <summary>Field number for the "objID" field.</summary>
  public const int ObjIDFieldNumber = 1;
  private uint objID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ObjID {
    get { return objID_; }
    set {
      objID_ = value;
    }
  }

  /// <summary>Field number for the "pos" field.</summary>
  public const int PosFieldNumber = 2;
  private uint pos_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Pos {
    get { return pos_; }
    set {
      pos_ = value;
    }
  }

  /// <summary>Field number for the "ret" field.</summary>
  public const int RetFieldNumber = 3;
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
    return Equals(other as DecorationPutOn);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DecorationPutOn other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // All three fields and the unknown fields must match, so two freshly constructed instances
    // compare equal.
    if (ObjID != other.ObjID) return false;
    if (Pos != other.Pos) return false;
    if (Ret != other.Ret) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (ObjID != 0) hash ^= ObjID.GetHashCode();
    if (Pos != 0) hash ^= Pos.GetHashCode();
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
    // Tags 8, 16 and 24 are field numbers 1, 2 and 3 shifted left by 3 with wire type 0; a message
    // holding only Pos 4 encodes as the two bytes 16, 4.
    if (ObjID != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(ObjID);
    }
    if (Pos != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(Pos);
    }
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
    // Each present field costs one tag byte plus its varint length, mirroring the three branches
    // of WriteTo.
    if (ObjID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
    }
    if (Pos != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Pos);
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
  public void MergeFrom(DecorationPutOn other) {
    if (other == null) {
      return;
    }
    // Each field is merged separately, so other can replace ObjID while Pos stays untouched when
    // other's Pos is 0.
    if (other.ObjID != 0) {
      ObjID = other.ObjID;
    }
    if (other.Pos != 0) {
      Pos = other.Pos;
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
          // Unrecognised or mistyped tags, such as field 3 sent length-delimited as tag 26, are
          // kept rather than rejected.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          ObjID = input.ReadUInt32();
          break;
        }
        case 16: {
          Pos = input.ReadUInt32();
          break;
        }
        // Field 3 is read as signed, so a Ret of -1 round-trips through its 10-byte encoding.
        case 24: {
          Ret = input.ReadInt32();
          break;
        }
      }
    }
  }
}

/// <summary>
/// Carries an unsigned Pos as field 1 and a Ret integer as field 2, with no object id.
/// </summary>
public sealed class DecorationTackOff : pb::IMessage<DecorationTackOff> {
  private static readonly pb::MessageParser<DecorationTackOff> _parser = new pb::MessageParser<DecorationTackOff>(() => new DecorationTackOff());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DecorationTackOff> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[515]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationTackOff() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationTackOff(DecorationTackOff other) : this() {
    pos_ = other.pos_;
    ret_ = other.ret_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DecorationTackOff Clone() {
    return new DecorationTackOff(this);
  }

  /// <summary>Field number for the "pos" field.</summary>
  public const int PosFieldNumber = 1;
  /// <summary>
  /// Pos is field 1 here but field 2 in DecorationPutOn, so the bytes of the two messages are not
  /// interchangeable.
  /// </summary>
  private uint pos_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Pos {
    get { return pos_; }
    set {
      pos_ = value;
    }
  }

  /// <summary>Field number for the "ret" field.</summary>
  public const int RetFieldNumber = 2;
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
    return Equals(other as DecorationTackOff);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DecorationTackOff other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Pos != other.Pos) return false;
    if (Ret != other.Ret) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (Pos != 0) hash ^= Pos.GetHashCode();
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
    // Pos goes out with tag 8 and Ret with tag 16; with both 0 and no unknown fields the message
    // is empty and CalculateSize returns 0.
    if (Pos != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(Pos);
    }
    if (Ret != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(Ret);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Pos != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Pos);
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
  public void MergeFrom(DecorationTackOff other) {
    if (other == null) {
      return;
    }
    if (other.Pos != 0) {
      Pos = other.Pos;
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
          // Repeated tag-8 records each overwrite Pos, so the last one wins.
          Pos = input.ReadUInt32();
          break;
        }
        case 16: {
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
