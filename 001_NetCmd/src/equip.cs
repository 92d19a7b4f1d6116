/*
 * Defines four protobuf wire messages about equipment: two five-field scalar records, one map from
 * unsigned keys to unsigned values, and one four-field scalar record. Each class reads itself from
 * a CodedInputStream by switching on whole tags, writes itself to a CodedOutputStream, and reports
 * its encoded length through CalculateSize, which must match WriteTo byte for byte because the
 * library sizes buffers and length prefixes from it. Scalars equal to zero are never written,
 * hashed or merged, so zero and absent are one state. Unrecognized tags are kept in _unknownFields
 * and written back out, so data from a newer schema survives a read and rewrite.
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
  /// Carries Grade, Pos, SuccessRate, Ret and StrengthenLv as fields 1 to 5, all varint-encoded;
  /// Grade and Pos are unsigned, the other three are signed int32.
  /// </summary>
  public sealed class ChallengerEquipStrengthen : pb::IMessage<ChallengerEquipStrengthen> {
    /// <summary>
    /// Shared parser whose factory makes a fresh empty instance for each parse, so parsing fills a
    /// new message rather than changing an existing one.
    /// </summary>
    private static readonly pb::MessageParser<ChallengerEquipStrengthen> _parser = new pb::MessageParser<ChallengerEquipStrengthen>(() => new ChallengerEquipStrengthen());
    /// <summary>
    /// Holds fields whose tags this class does not recognize; it stays null until the first such
    /// field is read or merged in, which is why every use below checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChallengerEquipStrengthen> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Fetches this message's descriptor by its position in the shared file descriptor; the index
      // has to match the message order there, or reflection and JSON output would describe another
      // type.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[550]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipStrengthen() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipStrengthen(ChallengerEquipStrengthen other) : this() {
      // Scalars are copied by value and the unknown-field set is cloned, so later changes to
      // either message never show up in the other.
      grade_ = other.grade_;
      pos_ = other.pos_;
      successRate_ = other.successRate_;
      ret_ = other.ret_;
      strengthenLv_ = other.strengthenLv_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipStrengthen Clone() {
      // Deep copy through the copy constructor; Clone never returns the same instance.
      return new ChallengerEquipStrengthen(this);
    }

    /// <summary>Field number for the "Grade" field.</summary>
    public const int GradeFieldNumber = 1;
    private uint grade_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Grade {
      get { return grade_; }
      set {
        grade_ = value;
      }
    }

    /// <summary>Field number for the "Pos" field.</summary>
    public const int PosFieldNumber = 2;
    private uint pos_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Pos {
      get { return pos_; }
      set {
        pos_ = value;
      }
    }

    /// <summary>Field number for the "SuccessRate" field.</summary>
    public const int SuccessRateFieldNumber = 3;
    private int successRate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int SuccessRate {
      get { return successRate_; }
      set {
        successRate_ = value;
      }
    }

    /// <summary>Field number for the "Ret" field.</summary>
    public const int RetFieldNumber = 4;
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    /// <summary>Field number for the "StrengthenLv" field.</summary>
    public const int StrengthenLvFieldNumber = 5;
    private int strengthenLv_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int StrengthenLv {
      get { return strengthenLv_; }
      set {
        strengthenLv_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ChallengerEquipStrengthen);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChallengerEquipStrengthen other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares field by field; an unset field and one set to 0 are equal, because both hold 0.
      if (Grade != other.Grade) return false;
      if (Pos != other.Pos) return false;
      if (SuccessRate != other.SuccessRate) return false;
      if (Ret != other.Ret) return false;
      if (StrengthenLv != other.StrengthenLv) return false;
      // Unknown fields also take part, so two messages with equal known fields but different
      // unrecognized data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-zero fields, so a message with every field zero and no
      // unknown fields hashes to 1; skipping zeros keeps the hash consistent with Equals.
      int hash = 1;
      if (Grade != 0) hash ^= Grade.GetHashCode();
      if (Pos != 0) hash ^= Pos.GetHashCode();
      if (SuccessRate != 0) hash ^= SuccessRate.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (StrengthenLv != 0) hash ^= StrengthenLv.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Renders the message as JSON text for logs and debugging; this is not the wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each tag byte is the field number shifted left three bits, combined with wire type 0
      // (varint): field 1 gives 8, field 2 gives 16 and so on up to field 5 giving 40. Fields
      // equal to 0 are skipped.
      if (Grade != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Grade);
      }
      if (Pos != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Pos);
      }
      if (SuccessRate != 0) {
        output.WriteRawTag(24);
        // SuccessRate is plain int32, not zigzag, so a negative value such as -1 is sign-extended
        // and takes ten bytes on the wire.
        output.WriteInt32(SuccessRate);
      }
      if (Ret != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Ret);
      }
      if (StrengthenLv != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(StrengthenLv);
      }
      // Unknown fields are written after all known fields, so their place among the known ones in
      // the input is not kept.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Grade != 0) {
        // One tag byte, since field numbers below 16 fit in a single tag byte, plus the varint
        // length: Grade 300 needs two varint bytes, so the field costs 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Grade);
      }
      if (Pos != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Pos);
      }
      if (SuccessRate != 0) {
        // A negative SuccessRate costs 1 + 10 = 11 bytes, matching the sign-extended write in
        // WriteTo.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SuccessRate);
      }
      if (Ret != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (StrengthenLv != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(StrengthenLv);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ChallengerEquipStrengthen other) {
      // Merging null does nothing and leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so a merge can never clear a field: if this Pos is 4 and
      // other.Pos is 0, Pos stays 4.
      if (other.Grade != 0) {
        Grade = other.Grade;
      }
      if (other.Pos != 0) {
        Pos = other.Pos;
      }
      if (other.SuccessRate != 0) {
        SuccessRate = other.SuccessRate;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      if (other.StrengthenLv != 0) {
        StrengthenLv = other.StrengthenLv;
      }
      // Unknown fields from other are appended to this message's set, creating it if it was null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; truncated input makes the
      // stream throw rather than hand back a partial field.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Keeps any tag not matched below, payload included, so it is written back later. A
            // known field number with an unexpected wire type also lands here, for example tag 10
            // for field 1 as length-delimited instead of case 8.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // When a field occurs more than once, each read overwrites the last, so the final
            // occurrence wins.
            Grade = input.ReadUInt32();
            break;
          }
          case 16: {
            Pos = input.ReadUInt32();
            break;
          }
          case 24: {
            SuccessRate = input.ReadInt32();
            break;
          }
          case 32: {
            Ret = input.ReadInt32();
            break;
          }
          case 40: {
            StrengthenLv = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries Grade, BagType, ObjID, Ret and Illusion as fields 1 to 5; Ret is the only signed
  /// field, the rest are unsigned varints.
  /// </summary>
  public sealed class ChallengerEquipAwaken : pb::IMessage<ChallengerEquipAwaken> {
    private static readonly pb::MessageParser<ChallengerEquipAwaken> _parser = new pb::MessageParser<ChallengerEquipAwaken>(() => new ChallengerEquipAwaken());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChallengerEquipAwaken> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor lookup by position in the shared file descriptor, with the same ordering rule
      // as the other messages.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[551]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipAwaken() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipAwaken(ChallengerEquipAwaken other) : this() {
      // Value copy of all five scalars plus a cloned unknown-field set, so the copy owns its own
      // state.
      grade_ = other.grade_;
      bagType_ = other.bagType_;
      objID_ = other.objID_;
      ret_ = other.ret_;
      illusion_ = other.illusion_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipAwaken Clone() {
      return new ChallengerEquipAwaken(this);
    }

    /// <summary>Field number for the "Grade" field.</summary>
    public const int GradeFieldNumber = 1;
    private uint grade_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Grade {
      get { return grade_; }
      set {
        grade_ = value;
      }
    }

    /// <summary>Field number for the "BagType" field.</summary>
    public const int BagTypeFieldNumber = 2;
    private uint bagType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint BagType {
      get { return bagType_; }
      set {
        bagType_ = value;
      }
    }

    /// <summary>Field number for the "ObjID" field.</summary>
    public const int ObjIDFieldNumber = 3;
    private uint objID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint ObjID {
      get { return objID_; }
      set {
        objID_ = value;
      }
    }

    /// <summary>Field number for the "Ret" field.</summary>
    public const int RetFieldNumber = 4;
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    /// <summary>Field number for the "Illusion" field.</summary>
    public const int IllusionFieldNumber = 5;
    private uint illusion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Illusion {
      get { return illusion_; }
      set {
        illusion_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ChallengerEquipAwaken);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChallengerEquipAwaken other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Value comparison over all five fields; unset and 0 compare equal.
      if (Grade != other.Grade) return false;
      if (BagType != other.BagType) return false;
      if (ObjID != other.ObjID) return false;
      if (Ret != other.Ret) return false;
      if (Illusion != other.Illusion) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // XOR of the non-zero fields on top of 1; two messages that are Equal always hash the same
      // because zero fields add nothing.
      int hash = 1;
      if (Grade != 0) hash ^= Grade.GetHashCode();
      if (BagType != 0) hash ^= BagType.GetHashCode();
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
      if (Illusion != 0) hash ^= Illusion.GetHashCode();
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
      // Tags 8, 16, 24, 32 and 40 are fields 1 to 5 with varint wire type; zero-valued fields
      // write no bytes at all.
      if (Grade != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Grade);
      }
      if (BagType != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(BagType);
      }
      if (ObjID != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(ObjID);
      }
      // Ret is written as signed int32, so negative codes take ten bytes, while the unsigned
      // fields never exceed five.
      if (Ret != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Ret);
      }
      if (Illusion != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(Illusion);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Grade != 0) {
        // Each present field costs one tag byte plus its varint length: ObjID 70000 needs three
        // varint bytes, so it adds 4.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Grade);
      }
      if (BagType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BagType);
      }
      if (ObjID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (Ret != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (Illusion != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Illusion);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ChallengerEquipAwaken other) {
      // A null source is ignored.
      if (other == null) {
        return;
      }
      // Non-zero fields in other replace this message's values; zeros in other leave existing
      // values as they are.
      if (other.Grade != 0) {
        Grade = other.Grade;
      }
      if (other.BagType != 0) {
        BagType = other.BagType;
      }
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      if (other.Illusion != 0) {
        Illusion = other.Illusion;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads tag by tag until ReadTag returns 0; fields may arrive in any order and the last
      // occurrence of a field wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unmatched tags go to _unknownFields so WriteTo can emit them again unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Grade = input.ReadUInt32();
            break;
          }
          case 16: {
            BagType = input.ReadUInt32();
            break;
          }
          case 24: {
            ObjID = input.ReadUInt32();
            break;
          }
          case 32: {
            Ret = input.ReadInt32();
            break;
          }
          case 40: {
            // Illusion is read as uint32, matching the WriteUInt32 in WriteTo and the
            // ComputeUInt32Size in CalculateSize.
            Illusion = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Wraps one map field, IllusionMap, from unsigned keys to unsigned values, with no scalar
  /// fields.
  /// </summary>
  public sealed class ChallengerEquipIllusion : pb::IMessage<ChallengerEquipIllusion> {
    private static readonly pb::MessageParser<ChallengerEquipIllusion> _parser = new pb::MessageParser<ChallengerEquipIllusion>(() => new ChallengerEquipIllusion());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChallengerEquipIllusion> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[552]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipIllusion() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipIllusion(ChallengerEquipIllusion other) : this() {
      // The map is cloned rather than shared, so adding to or removing from the copy's map leaves
      // the source untouched.
      illusionMap_ = other.illusionMap_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipIllusion Clone() {
      return new ChallengerEquipIllusion(this);
    }

    /// <summary>Field number for the "IllusionMap" field.</summary>
    public const int IllusionMapFieldNumber = 1;
    /// <summary>
    /// Codec for map entries: each entry is a length-delimited record under tag 10 (field 1, wire
    /// type 2) holding the key under tag 8 and the value under tag 16, both varints.
    /// </summary>
    private static readonly pbc::MapField<uint, uint>.Codec _map_illusionMap_codec
        = new pbc::MapField<uint, uint>.Codec(pb::FieldCodec.ForUInt32(8), pb::FieldCodec.ForUInt32(16), 10);
    /// <summary>
    /// Readonly reference: callers change the contents through IllusionMap, but the map object
    /// itself is never replaced.
    /// </summary>
    private readonly pbc::MapField<uint, uint> illusionMap_ = new pbc::MapField<uint, uint>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::MapField<uint, uint> IllusionMap {
      get { return illusionMap_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ChallengerEquipIllusion);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChallengerEquipIllusion other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Maps compare by content, key by key, not by reference.
      if (!IllusionMap.Equals(other.IllusionMap)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Hashed without a zero check, since an empty map is a valid state with its own hash.
      hash ^= IllusionMap.GetHashCode();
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
      // Writes one tag-10 record per entry; an empty map writes nothing.
      illusionMap_.WriteTo(output, _map_illusionMap_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // Each entry costs tag, length prefix and body: key 3 with value 200 has a body of 1 + 1 for
      // the key and 1 + 2 for the value, 5 bytes, so the entry takes 7.
      size += illusionMap_.CalculateSize(_map_illusionMap_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ChallengerEquipIllusion other) {
      if (other == null) {
        return;
      }
      // Copies other's entries into this map; unlike the scalar classes, there is no zero check,
      // so entries whose value is 0 are carried over too.
      illusionMap_.Add(other.illusionMap_);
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
          case 10: {
            // Each tag-10 record carries one key and value pair, and repeated records accumulate
            // into the same map.
            illusionMap_.AddEntriesFrom(input, _map_illusionMap_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries Grade, Illusion, IllusionLv and Ret as fields 1 to 4; only Ret is signed.
  /// </summary>
  public sealed class ChallengerEquipIllusionUpgrade : pb::IMessage<ChallengerEquipIllusionUpgrade> {
    private static readonly pb::MessageParser<ChallengerEquipIllusionUpgrade> _parser = new pb::MessageParser<ChallengerEquipIllusionUpgrade>(() => new ChallengerEquipIllusionUpgrade());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChallengerEquipIllusionUpgrade> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor lookup by position in the shared file descriptor, with the same ordering rule
      // as the other messages.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[553]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipIllusionUpgrade() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipIllusionUpgrade(ChallengerEquipIllusionUpgrade other) : this() {
      // Value copy of the four scalars and a cloned unknown-field set.
      grade_ = other.grade_;
      illusion_ = other.illusion_;
      illusionLv_ = other.illusionLv_;
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChallengerEquipIllusionUpgrade Clone() {
      return new ChallengerEquipIllusionUpgrade(this);
    }

    /// <summary>Field number for the "Grade" field.</summary>
    public const int GradeFieldNumber = 1;
    private uint grade_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Grade {
      get { return grade_; }
      set {
        grade_ = value;
      }
    }

    /// <summary>Field number for the "Illusion" field.</summary>
    public const int IllusionFieldNumber = 2;
    private uint illusion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Illusion {
      get { return illusion_; }
      set {
        illusion_ = value;
      }
    }

    /// <summary>Field number for the "IllusionLv" field.</summary>
    public const int IllusionLvFieldNumber = 3;
    private uint illusionLv_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint IllusionLv {
      get { return illusionLv_; }
      set {
        illusionLv_ = value;
      }
    }

    /// <summary>Field number for the "Ret" field.</summary>
    public const int RetFieldNumber = 4;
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
      return Equals(other as ChallengerEquipIllusionUpgrade);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChallengerEquipIllusionUpgrade other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Field-by-field value comparison, with unknown fields checked last.
      if (Grade != other.Grade) return false;
      if (Illusion != other.Illusion) return false;
      if (IllusionLv != other.IllusionLv) return false;
      if (Ret != other.Ret) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Same scheme as the other scalar messages: start at 1 and XOR in each non-zero field and
      // the unknown-field set.
      int hash = 1;
      if (Grade != 0) hash ^= Grade.GetHashCode();
      if (Illusion != 0) hash ^= Illusion.GetHashCode();
      if (IllusionLv != 0) hash ^= IllusionLv.GetHashCode();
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
      // Tags 8, 16, 24 and 32 are fields 1 to 4 as varints; zero fields are left out, so an
      // all-zero message with no unknown fields encodes to zero bytes.
      if (Grade != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Grade);
      }
      if (Illusion != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Illusion);
      }
      if (IllusionLv != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(IllusionLv);
      }
      if (Ret != 0) {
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
      // Must match WriteTo exactly: IllusionLv 5 adds 2 bytes, a negative Ret adds 11.
      if (Grade != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Grade);
      }
      if (Illusion != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Illusion);
      }
      if (IllusionLv != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IllusionLv);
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
    public void MergeFrom(ChallengerEquipIllusionUpgrade other) {
      if (other == null) {
        return;
      }
      // A merge can set a field but never reset one to 0, since zero values in other are skipped.
      if (other.Grade != 0) {
        Grade = other.Grade;
      }
      if (other.Illusion != 0) {
        Illusion = other.Illusion;
      }
      if (other.IllusionLv != 0) {
        IllusionLv = other.IllusionLv;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Tags other than 8, 16, 24 and 32 go to _unknownFields; known tags overwrite the field each
      // time they appear.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Grade = input.ReadUInt32();
            break;
          }
          case 16: {
            Illusion = input.ReadUInt32();
            break;
          }
          case 24: {
            IllusionLv = input.ReadUInt32();
            break;
          }
          case 32: {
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
