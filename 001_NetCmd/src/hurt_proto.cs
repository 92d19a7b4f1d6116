/*
 * Defines four Google.Protobuf message types in the NetCmd namespace: a record of an object's
 * hp/mp, death flag, death details, rotation and server tick; a record pairing an object id and
 * properties with two ranked lists; a list of the first record; and a single unsigned buff value.
 * Every type follows the same contract: MergeFrom(CodedInputStream) decodes by switching on wire
 * tags, WriteTo encodes the fields that are not at their default in field-number order, and
 * CalculateSize must predict exactly the bytes WriteTo emits. Fields left at zero or null are
 * never written, so a decoded message cannot tell an explicit zero from an absent field. Tags a
 * type does not recognise are kept in _unknownFields and written back out, so such data survives a
 * decode and re-encode.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  #region Messages

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ObjHurtInfo : pb::IMessage<ObjHurtInfo> {
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; while null, nothing extra is
    /// written, sized, hashed or compared.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ObjHurtInfo> Parser { get { return _parser; } }
    /// <summary>
    /// One shared parser whose factory lambda builds a fresh empty instance for each parse, so
    /// parsing never reuses a previous message.
    /// </summary>
    private static readonly pb::MessageParser<ObjHurtInfo> _parser = new pb::MessageParser<ObjHurtInfo>(() => new ObjHurtInfo());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up position 22 in the message list of the schema descriptor held by
      // NetcmdSunReflection. The index must match this message's place in that schema, or ToString
      // and any reflection-based code would read the wrong field layout.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[22]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member, so code holding only an IMessage reaches the same static
      // descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjHurtInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjHurtInfo(ObjHurtInfo other) : this() {
      // Sub-messages are cloned rather than shared, so later edits to the copy's HpMp or DieInfo
      // never reach the source; null stays null.
      hpMp_ = other.hpMp_ != null ? other.hpMp_.Clone() : null;
      isDead_ = other.isDead_;
      dieInfo_ = other.dieInfo_ != null ? other.dieInfo_.Clone() : null;
      // Int and ulong fields are value types, so plain assignment already gives an independent
      // copy.
      rotation_ = other.rotation_;
      serverTick_ = other.serverTick_;
      // A source with no unknown fields keeps null here, so the copy writes no extra bytes either.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjHurtInfo Clone() {
      // Deep copy through the copy constructor, suitable when a received message must be kept
      // while the original is reused or changed.
      return new ObjHurtInfo(this);
    }

    /// <summary>Field number for the "hpMp" field.</summary>
    public const int HpMpFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent. The setter stores the given reference without copying, so a
    /// caller that later changes that object also changes this message.
    /// </summary>
    private global::NetCmd.ObjHpMp hpMp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::NetCmd.ObjHpMp HpMp {
      get { return hpMp_; }
      set {
        hpMp_ = value;
      }
    }

    /// <summary>Field number for the "isDead" field.</summary>
    public const int IsDeadFieldNumber = 2;
    /// <summary>
    /// A 32-bit int rather than a bool, so any non-zero value is encoded and only 0 counts as
    /// unset.
    /// </summary>
    private int isDead_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int IsDead {
      get { return isDead_; }
      set {
        isDead_ = value;
      }
    }

    /// <summary>Field number for the "dieInfo" field.</summary>
    public const int DieInfoFieldNumber = 3;
    private global::NetCmd.ObjDie dieInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::NetCmd.ObjDie DieInfo {
      get { return dieInfo_; }
      set {
        dieInfo_ = value;
      }
    }

    /// <summary>Field number for the "rotation" field.</summary>
    public const int RotationFieldNumber = 4;
    /// <summary>
    /// Encoded as a plain int32 varint, so a negative rotation costs 10 bytes on the wire while
    /// small positive values cost one or two.
    /// </summary>
    private int rotation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Rotation {
      get { return rotation_; }
      set {
        rotation_ = value;
      }
    }

    /// <summary>Field number for the "serverTick" field.</summary>
    public const int ServerTickFieldNumber = 5;
    private ulong serverTick_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong ServerTick {
      get { return serverTick_; }
      set {
        serverTick_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as-cast gives null for any other type, which the typed overload turns into false.
      return Equals(other as ObjHurtInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ObjHurtInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and one null as unequal, then falls through to the
      // sub-message's own Equals.
      if (!object.Equals(HpMp, other.HpMp)) return false;
      if (IsDead != other.IsDead) return false;
      if (!object.Equals(DieInfo, other.DieInfo)) return false;
      if (Rotation != other.Rotation) return false;
      if (ServerTick != other.ServerTick) return false;
      // Unknown fields take part, so two messages with identical known fields but different
      // unrecognised data are not equal.
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the fields that are not at their default, so an unset field
      // and a zero field hash alike, matching Equals.
      int hash = 1;
      if (hpMp_ != null) hash ^= HpMp.GetHashCode();
      if (IsDead != 0) hash ^= IsDead.GetHashCode();
      if (dieInfo_ != null) hash ^= DieInfo.GetHashCode();
      if (Rotation != 0) hash ^= Rotation.GetHashCode();
      if (ServerTick != 0UL) hash ^= ServerTick.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes fields in ascending field number; the bytes must total exactly what CalculateSize
    /// returns, because Google.Protobuf's ToByteArray allocates that many bytes first and checks
    /// that all of them were used.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (hpMp_ != null) {
        // Tag 10 is (1 << 3) | 2: field 1 with length-delimited wire type; WriteMessage then emits
        // the sub-message's length followed by its body.
        output.WriteRawTag(10);
        output.WriteMessage(HpMp);
      }
      if (IsDead != 0) {
        // Tag 16 is (2 << 3) | 0: field 2 as a varint.
        output.WriteRawTag(16);
        output.WriteInt32(IsDead);
      }
      if (dieInfo_ != null) {
        // Tag 26 is (3 << 3) | 2: field 3, length-delimited like field 1.
        output.WriteRawTag(26);
        output.WriteMessage(DieInfo);
      }
      if (Rotation != 0) {
        // Tag 32 is (4 << 3) | 0 and tag 40 below is (5 << 3) | 0, both varints.
        output.WriteRawTag(32);
        output.WriteInt32(Rotation);
      }
      if (ServerTick != 0UL) {
        output.WriteRawTag(40);
        output.WriteUInt64(ServerTick);
      }
      // Unknown fields are always emitted after the known ones, whatever their position in the
      // bytes they were read from.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Example: IsDead = 1 and ServerTick = 300, nothing else set, gives 2 + 3 = 5 bytes.
      int size = 0;
      if (hpMp_ != null) {
        // Each leading 1 is the tag byte; field numbers 1 to 15 always fit in a one-byte tag. A
        // 4-byte HpMp adds 1 for the tag, 1 for its length and 4 for its body, 6 in total.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HpMp);
      }
      if (IsDead != 0) {
        // IsDead = 1 is a one-byte varint, so this adds 1 + 1 = 2.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(IsDead);
      }
      if (dieInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DieInfo);
      }
      if (Rotation != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Rotation);
      }
      if (ServerTick != 0UL) {
        // ServerTick = 300 needs a two-byte varint, so this adds 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(ServerTick);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ObjHurtInfo other) {
      // Merging a null message changes nothing.
      if (other == null) {
        return;
      }
      // A set sub-message is merged field by field into this one, creating an empty one first if
      // needed, rather than replacing it or sharing the other's instance.
      if (other.hpMp_ != null) {
        if (hpMp_ == null) {
          hpMp_ = new global::NetCmd.ObjHpMp();
        }
        HpMp.MergeFrom(other.HpMp);
      }
      // Scalars are copied only when non-zero, so a merge can never reset IsDead, Rotation or
      // ServerTick back to 0.
      if (other.IsDead != 0) {
        IsDead = other.IsDead;
      }
      if (other.dieInfo_ != null) {
        if (dieInfo_ == null) {
          dieInfo_ = new global::NetCmd.ObjDie();
        }
        DieInfo.MergeFrom(other.DieInfo);
      }
      if (other.Rotation != 0) {
        Rotation = other.Rotation;
      }
      if (other.ServerTick != 0UL) {
        ServerTick = other.ServerTick;
      }
      // Combines both unknown-field sets so data from either side is kept.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the enclosing length-limited sub-message,
      // which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below is read in full and stored, so skipping it leaves the
            // stream at the next field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // A second occurrence of field 1 in the input merges into the instance already built,
            // as protobuf requires for message fields.
            if (hpMp_ == null) {
              hpMp_ = new global::NetCmd.ObjHpMp();
            }
            input.ReadMessage(hpMp_);
            break;
          }
          case 16: {
            // Scalar fields seen twice keep the last value read.
            IsDead = input.ReadInt32();
            break;
          }
          case 26: {
            if (dieInfo_ == null) {
              dieInfo_ = new global::NetCmd.ObjDie();
            }
            input.ReadMessage(dieInfo_);
            break;
          }
          case 32: {
            Rotation = input.ReadInt32();
            break;
          }
          case 40: {
            ServerTick = input.ReadUInt64();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  ///怪物濒死的伤害统计，后续无法造成威胁
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ObjDelayHurtInfo : pb::IMessage<ObjDelayHurtInfo> {
    /// <summary>
    /// Null until unrecognised data is read or merged, exactly as in the other messages here.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ObjDelayHurtInfo> Parser { get { return _parser; } }
    private static readonly pb::MessageParser<ObjDelayHurtInfo> _parser = new pb::MessageParser<ObjDelayHurtInfo>(() => new ObjDelayHurtInfo());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 23 in the same schema descriptor, one past ObjHurtInfo's.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[23]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjDelayHurtInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjDelayHurtInfo(ObjDelayHurtInfo other) : this() {
      objID_ = other.objID_;
      objPros_ = other.objPros_ != null ? other.objPros_.Clone() : null;
      // Repeated fields are readonly and created with the object, so they are never null and can
      // be cloned without a check.
      hurtlist_ = other.hurtlist_.Clone();
      hatelist_ = other.hatelist_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjDelayHurtInfo Clone() {
      return new ObjDelayHurtInfo(this);
    }

    /// <summary>Field number for the "objID" field.</summary>
    public const int ObjIDFieldNumber = 1;
    /// <summary>
    /// Zero counts as unset: an ObjID of 0 is never written and never overwrites during a merge.
    /// </summary>
    private uint objID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ObjID {
      get { return objID_; }
      set {
        objID_ = value;
      }
    }

    /// <summary>Field number for the "objPros" field.</summary>
    public const int ObjProsFieldNumber = 2;
    private global::NetCmd.ObjProperty objPros_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::NetCmd.ObjProperty ObjPros {
      get { return objPros_; }
      set {
        objPros_ = value;
      }
    }

    /// <summary>Field number for the "hurtlist" field.</summary>
    public const int HurtlistFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (3 &lt;&lt; 3) | 2. The same codec is used by WriteTo, CalculateSize and
    /// AddEntriesFrom, so all three agree on how each Hurtlist entry is framed.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.HurtRankData> _repeated_hurtlist_codec
        = pb::FieldCodec.ForMessage(26, global::NetCmd.HurtRankData.Parser);
    /// <summary>
    /// No setter: callers change the contents of this list but cannot swap it or set it to null.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.HurtRankData> hurtlist_ = new pbc::RepeatedField<global::NetCmd.HurtRankData>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::NetCmd.HurtRankData> Hurtlist {
      get { return hurtlist_; }
    }

    /// <summary>Field number for the "hatelist" field.</summary>
    public const int HatelistFieldNumber = 4;
    /// <summary>
    /// Tag 34 is (4 &lt;&lt; 3) | 2: field 4, each entry length-delimited.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.HateRankData> _repeated_hatelist_codec
        = pb::FieldCodec.ForMessage(34, global::NetCmd.HateRankData.Parser);
    private readonly pbc::RepeatedField<global::NetCmd.HateRankData> hatelist_ = new pbc::RepeatedField<global::NetCmd.HateRankData>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::NetCmd.HateRankData> Hatelist {
      get { return hatelist_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ObjDelayHurtInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ObjDelayHurtInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjID != other.ObjID) return false;
      if (!object.Equals(ObjPros, other.ObjPros)) return false;
      // RepeatedField.Equals requires the same count and equal elements in the same order.
      if(!hurtlist_.Equals(other.hurtlist_)) return false;
      if(!hatelist_.Equals(other.hatelist_)) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      if (objPros_ != null) hash ^= ObjPros.GetHashCode();
      // The lists are hashed even when empty, since an empty list is the default and hashes the
      // same in every instance.
      hash ^= hurtlist_.GetHashCode();
      hash ^= hatelist_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjID != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(ObjID);
      }
      if (objPros_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(ObjPros);
      }
      // Each element is written with its own tag and length prefix; an empty list writes nothing.
      hurtlist_.WriteTo(output, _repeated_hurtlist_codec);
      hatelist_.WriteTo(output, _repeated_hatelist_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ObjID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (objPros_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ObjPros);
      }
      // The codec-based size counts the tag and length prefix of every element, matching what
      // WriteTo emits.
      size += hurtlist_.CalculateSize(_repeated_hurtlist_codec);
      size += hatelist_.CalculateSize(_repeated_hatelist_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ObjDelayHurtInfo other) {
      if (other == null) {
        return;
      }
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      if (other.objPros_ != null) {
        if (objPros_ == null) {
          objPros_ = new global::NetCmd.ObjProperty();
        }
        ObjPros.MergeFrom(other.ObjPros);
      }
      // Entries are appended after the existing ones, never matched or replaced, so merging the
      // same source twice duplicates them.
      hurtlist_.Add(other.hurtlist_);
      hatelist_.Add(other.hatelist_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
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
          case 18: {
            if (objPros_ == null) {
              objPros_ = new global::NetCmd.ObjProperty();
            }
            input.ReadMessage(objPros_);
            break;
          }
          case 26: {
            // Appends the entry at this tag and any entries that directly follow with the same
            // tag; entries already in the list stay.
            hurtlist_.AddEntriesFrom(input, _repeated_hurtlist_codec);
            break;
          }
          case 34: {
            hatelist_.AddEntriesFrom(input, _repeated_hatelist_codec);
            break;
          }
        }
      }
    }
  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ObjHurtInfoList : pb::IMessage<ObjHurtInfoList> {
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ObjHurtInfoList> Parser { get { return _parser; } }
    private static readonly pb::MessageParser<ObjHurtInfoList> _parser = new pb::MessageParser<ObjHurtInfoList>(() => new ObjHurtInfoList());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 24 in the schema descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[24]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjHurtInfoList() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjHurtInfoList(ObjHurtInfoList other) : this() {
      // Cloning the list clones its ObjHurtInfo entries too, so the copy can be changed
      // independently.
      hurtList_ = other.hurtList_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjHurtInfoList Clone() {
      return new ObjHurtInfoList(this);
    }

    /// <summary>Field number for the "hurtList" field.</summary>
    public const int HurtListFieldNumber = 1;
    private static readonly pb::FieldCodec<global::NetCmd.ObjHurtInfo> _repeated_hurtList_codec
        = pb::FieldCodec.ForMessage(10, global::NetCmd.ObjHurtInfo.Parser);
    /// <summary>
    /// Holds ObjHurtInfo messages as field 1; order is kept through encode, decode and Equals.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.ObjHurtInfo> hurtList_ = new pbc::RepeatedField<global::NetCmd.ObjHurtInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::NetCmd.ObjHurtInfo> HurtList {
      get { return hurtList_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ObjHurtInfoList);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ObjHurtInfoList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!hurtList_.Equals(other.hurtList_)) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= hurtList_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // With an empty list and no unknown fields this message encodes to zero bytes.
      hurtList_.WriteTo(output, _repeated_hurtList_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      size += hurtList_.CalculateSize(_repeated_hurtList_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ObjHurtInfoList other) {
      if (other == null) {
        return;
      }
      // Appends the other list's entries to the end of this one.
      hurtList_.Add(other.hurtList_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Tag 10 is (1 << 3) | 2; each occurrence adds entries to the list rather than
            // replacing it.
            hurtList_.AddEntriesFrom(input, _repeated_hurtList_codec);
            break;
          }
        }
      }
    }
  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class BuffState : pb::IMessage<BuffState> {
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<BuffState> Parser { get { return _parser; } }
    private static readonly pb::MessageParser<BuffState> _parser = new pb::MessageParser<BuffState>(() => new BuffState());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 25 in the schema descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[25]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BuffState() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BuffState(BuffState other) : this() {
      buffState_ = other.buffState_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public BuffState Clone() {
      return new BuffState(this);
    }

    /// <summary>Field number for the "BuffState" field.</summary>
    public const int BuffState_FieldNumber = 1;
    /// <summary>
    /// Unsigned 32-bit value; 0 is treated as unset and never written.
    /// </summary>
    private uint buffState_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint BuffState_ {
      get { return buffState_; }
      set {
        buffState_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as BuffState);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(BuffState other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (BuffState_ != other.BuffState_) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // A zero value adds nothing to the hash, so it matches a new empty BuffState.
      if (BuffState_ != 0) hash ^= BuffState_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 8 is (1 << 3) | 0: field 1 as a varint.
      if (BuffState_ != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(BuffState_);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (BuffState_ != 0) {
        // Example: a value of 1 adds 1 + 1 = 2 bytes; the largest uint adds 1 + 5 = 6.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BuffState_);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(BuffState other) {
      if (other == null) {
        return;
      }
      // Like the other scalar merges, a zero in the source leaves the current value as it is.
      if (other.BuffState_ != 0) {
        BuffState_ = other.BuffState_;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // A repeated field 1 in the input keeps the last value read.
            BuffState_ = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
