/*
 * Four sealed protocol buffer message types that convert their fields to and from the binary wire
 * format through the Google.Protobuf library. Each follows the same path: callers set properties,
 * CalculateSize and WriteTo emit non-default fields in field-number order, and
 * MergeFrom(CodedInputStream) loops over incoming tags, setting known fields and keeping
 * unrecognized ones in an unknown-field set that is written back out later. A static Parser
 * supplies fresh instances for decoding, and Descriptor fetches reflection metadata by a fixed
 * position in the shared NetcmdSunReflection descriptor. ChampionshipOpt nests a
 * ChampionshipTeamInfo message, WingEquipAllData holds an int-keyed map of ObjProperty messages,
 * and the other two carry only scalars. For every scalar field, zero means absent: it is not
 * written, not hashed, and never overwrites a value during a message-to-message merge.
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
/// Holds seven fields, one of which, Team, is a nested message that stays null until it is assigned
/// or read from the wire; the other six are plain integers.
/// </summary>
public sealed class ChampionshipOpt : pb::IMessage<ChampionshipOpt> {
  /// <summary>
  /// The factory lambda creates an empty instance that the library then fills through
  /// MergeFrom(CodedInputStream); Parser.ParseFrom is the usual entry point for decoding.
  /// </summary>
  private static readonly pb::MessageParser<ChampionshipOpt> _parser = new pb::MessageParser<ChampionshipOpt>(() => new ChampionshipOpt());
  /// <summary>
  /// Holds any fields read from the wire whose tag this class does not recognize, null until the
  /// first one arrives; it is cloned, compared, hashed, sized and written alongside the known
  /// fields, so such data survives a read and write round trip.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<ChampionshipOpt> Parser { get { return _parser; } }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Looks up metadata by a fixed position in the shared descriptor's message list, so this index
    // must stay in step with that list or reflection and JSON formatting will describe the wrong
    // type.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[585]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ChampionshipOpt() {
  }

  /// <summary>
  /// Copy constructor behind Clone: scalars are copied by value, the nested team is replaced by the
  /// result of its own Clone, and the unknown-field set is cloned through the library.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ChampionshipOpt(ChampionshipOpt other) : this() {
    type_ = other.type_;
    retCode_ = other.retCode_;
    stage_ = other.stage_;
    matchIdx_ = other.matchIdx_;
    // The null check keeps an unset team unset in the copy; creating an empty one instead would
    // change both Equals and the serialized bytes, since a non-null team is always written.
    team_ = other.team_ != null ? other.team_.Clone() : null;
    supportTimes_ = other.supportTimes_;
    playerId_ = other.playerId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ChampionshipOpt Clone() {
    return new ChampionshipOpt(this);
  }

  /// <summary>Field number for the "type" field.</summary>
  public const int TypeFieldNumber = 1;
  private int type_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "retCode" field.</summary>
  public const int RetCodeFieldNumber = 2;
  private int retCode_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int RetCode {
    get { return retCode_; }
    set {
      retCode_ = value;
    }
  }

  /// <summary>Field number for the "stage" field.</summary>
  public const int StageFieldNumber = 3;
  private uint stage_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Stage {
    get { return stage_; }
    set {
      stage_ = value;
    }
  }

  /// <summary>Field number for the "matchIdx" field.</summary>
  public const int MatchIdxFieldNumber = 4;
  private uint matchIdx_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint MatchIdx {
    get { return matchIdx_; }
    set {
      matchIdx_ = value;
    }
  }

  /// <summary>Field number for the "team" field.</summary>
  public const int TeamFieldNumber = 5;
  /// <summary>
  /// Null means the field is absent; both MergeFrom overloads create an empty instance here on
  /// demand before merging into it.
  /// </summary>
  private global::NetCmd.ChampionshipTeamInfo team_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::NetCmd.ChampionshipTeamInfo Team {
    get { return team_; }
    set {
      team_ = value;
    }
  }

  /// <summary>Field number for the "supportTimes" field.</summary>
  public const int SupportTimesFieldNumber = 6;
  private uint supportTimes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint SupportTimes {
    get { return supportTimes_; }
    set {
      supportTimes_ = value;
    }
  }

  /// <summary>Field number for the "playerId" field.</summary>
  public const int PlayerIdFieldNumber = 7;
  private ulong playerId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public ulong PlayerId {
    get { return playerId_; }
    set {
      playerId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as ChampionshipOpt);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(ChampionshipOpt other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Type != other.Type) return false;
    if (RetCode != other.RetCode) return false;
    if (Stage != other.Stage) return false;
    if (MatchIdx != other.MatchIdx) return false;
    // object.Equals handles either team being null: two nulls count as equal, one null against a
    // set team does not.
    if (!object.Equals(Team, other.Team)) return false;
    if (SupportTimes != other.SupportTimes) return false;
    if (PlayerId != other.PlayerId) return false;
    // Unknown fields take part in equality, so two messages with identical known fields still
    // differ if only one carried an unrecognized tag.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (Type != 0) hash ^= Type.GetHashCode();
    if (RetCode != 0) hash ^= RetCode.GetHashCode();
    if (Stage != 0) hash ^= Stage.GetHashCode();
    if (MatchIdx != 0) hash ^= MatchIdx.GetHashCode();
    if (team_ != null) hash ^= Team.GetHashCode();
    if (SupportTimes != 0) hash ^= SupportTimes.GetHashCode();
    if (PlayerId != 0UL) hash ^= PlayerId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    // Produces a JSON rendering for logs and debugging, driven by the descriptor; it is not the
    // wire encoding.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (Type != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Type);
    }
    if (RetCode != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(RetCode);
    }
    if (Stage != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(Stage);
    }
    if (MatchIdx != 0) {
      output.WriteRawTag(32);
      output.WriteUInt32(MatchIdx);
    }
    if (team_ != null) {
      // Tag 42 is field 5 with wire type 2, length-delimited; WriteMessage writes the nested size
      // as a varint and then the team's bytes, so an empty but non-null team still costs two
      // bytes.
      output.WriteRawTag(42);
      output.WriteMessage(Team);
    }
    if (SupportTimes != 0) {
      output.WriteRawTag(48);
      output.WriteUInt32(SupportTimes);
    }
    if (PlayerId != 0UL) {
      output.WriteRawTag(56);
      output.WriteUInt64(PlayerId);
    }
    // Unrecognized fields go after the known ones, so the output reproduces data this class could
    // not interpret.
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
    if (RetCode != 0) {
      // A negative int32 is encoded as a ten-byte varint, so RetCode = -1 counts 1 + 10 = 11 bytes
      // while RetCode = 1 counts 2.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(RetCode);
    }
    if (Stage != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Stage);
    }
    if (MatchIdx != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MatchIdx);
    }
    if (team_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Team);
    }
    if (SupportTimes != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SupportTimes);
    }
    if (PlayerId != 0UL) {
      // Example: PlayerId = 300 needs a two-byte varint, so this adds 1 + 2 = 3.
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(PlayerId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(ChampionshipOpt other) {
    if (other == null) {
      return;
    }
    if (other.Type != 0) {
      Type = other.Type;
    }
    if (other.RetCode != 0) {
      RetCode = other.RetCode;
    }
    if (other.Stage != 0) {
      Stage = other.Stage;
    }
    if (other.MatchIdx != 0) {
      MatchIdx = other.MatchIdx;
    }
    // The nested team is merged into rather than replaced, with an empty target created first when
    // this message has none.
    if (other.team_ != null) {
      if (team_ == null) {
        team_ = new global::NetCmd.ChampionshipTeamInfo();
      }
      Team.MergeFrom(other.Team);
    }
    if (other.SupportTimes != 0) {
      SupportTimes = other.SupportTimes;
    }
    if (other.PlayerId != 0UL) {
      PlayerId = other.PlayerId;
    }
    // The library call combines both sets and returns the result, which is why the field is
    // reassigned.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        // Any tag not listed, including a known field number arriving with a different wire type,
        // is stored in _unknownFields instead of raising an error.
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          Type = input.ReadInt32();
          break;
        }
        case 16: {
          RetCode = input.ReadInt32();
          break;
        }
        case 24: {
          Stage = input.ReadUInt32();
          break;
        }
        case 32: {
          MatchIdx = input.ReadUInt32();
          break;
        }
        case 42: {
          // Reuses an existing team instead of replacing it, so several tag-42 records in one
          // stream merge into a single nested message.
          if (team_ == null) {
            team_ = new global::NetCmd.ChampionshipTeamInfo();
          }
          input.ReadMessage(team_);
          break;
        }
        case 48: {
          SupportTimes = input.ReadUInt32();
          break;
        }
        case 56: {
          PlayerId = input.ReadUInt64();
          break;
        }
      }
    }
  }
}

/// <summary>
/// Combines an int-keyed map of ObjProperty messages with two unsigned counters; the map property
/// has no setter and is never null, so callers change its contents rather than assigning a new map.
/// </summary>
public sealed class WingEquipAllData : pb::IMessage<WingEquipAllData> {
  private static readonly pb::MessageParser<WingEquipAllData> _parser = new pb::MessageParser<WingEquipAllData>(() => new WingEquipAllData());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<WingEquipAllData> Parser { get { return _parser; } }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[586]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipAllData() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipAllData(WingEquipAllData other) : this() {
    equipMap_ = other.equipMap_.Clone();
    addSkillPoint_ = other.addSkillPoint_;
    resonanceLvl_ = other.resonanceLvl_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipAllData Clone() {
    return new WingEquipAllData(this);
  }

  /// <summary>Field number for the "equipMap" field.</summary>
  public const int EquipMapFieldNumber = 1;
  /// <summary>
  /// Each map entry is its own length-delimited record under tag 10 (field 1, wire type 2), with
  /// the key inside it under tag 8 and the ObjProperty value under tag 18.
  /// </summary>
  private static readonly pbc::MapField<int, global::NetCmd.ObjProperty>.Codec _map_equipMap_codec
      = new pbc::MapField<int, global::NetCmd.ObjProperty>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::NetCmd.ObjProperty.Parser), 10);
  /// <summary>
  /// Initialized empty for each new instance; only the copy constructor assigns it again, with a
  /// clone of the source map.
  /// </summary>
  private readonly pbc::MapField<int, global::NetCmd.ObjProperty> equipMap_ = new pbc::MapField<int, global::NetCmd.ObjProperty>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::MapField<int, global::NetCmd.ObjProperty> EquipMap {
    get { return equipMap_; }
  }

  /// <summary>Field number for the "addSkillPoint" field.</summary>
  public const int AddSkillPointFieldNumber = 2;
  private uint addSkillPoint_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint AddSkillPoint {
    get { return addSkillPoint_; }
    set {
      addSkillPoint_ = value;
    }
  }

  /// <summary>Field number for the "resonanceLvl" field.</summary>
  public const int ResonanceLvlFieldNumber = 3;
  private uint resonanceLvl_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ResonanceLvl {
    get { return resonanceLvl_; }
    set {
      resonanceLvl_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as WingEquipAllData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(WingEquipAllData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Map equality compares entries by key and value, so insertion order and instance identity do
    // not matter.
    if (!EquipMap.Equals(other.EquipMap)) return false;
    if (AddSkillPoint != other.AddSkillPoint) return false;
    if (ResonanceLvl != other.ResonanceLvl) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // The map is hashed unconditionally because it is never null; an empty map is a value here,
    // not an absent field.
    hash ^= EquipMap.GetHashCode();
    if (AddSkillPoint != 0) hash ^= AddSkillPoint.GetHashCode();
    if (ResonanceLvl != 0) hash ^= ResonanceLvl.GetHashCode();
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
    // The map comes first because its field number is lowest; an empty map writes no bytes.
    equipMap_.WriteTo(output, _map_equipMap_codec);
    if (AddSkillPoint != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(AddSkillPoint);
    }
    if (ResonanceLvl != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(ResonanceLvl);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    // Uses the same codec as WriteTo so each entry's tag, length prefix and contents are counted
    // exactly as they will be written.
    size += equipMap_.CalculateSize(_map_equipMap_codec);
    if (AddSkillPoint != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(AddSkillPoint);
    }
    if (ResonanceLvl != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ResonanceLvl);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(WingEquipAllData other) {
    if (other == null) {
      return;
    }
    // Entries from other are added into this map; the two counters then follow the rule that only
    // nonzero values overwrite.
    equipMap_.Add(other.equipMap_);
    if (other.AddSkillPoint != 0) {
      AddSkillPoint = other.AddSkillPoint;
    }
    if (other.ResonanceLvl != 0) {
      ResonanceLvl = other.ResonanceLvl;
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
        case 10: {
          // Each tag-10 record carries one entry, so this case runs once per entry and the map
          // accumulates them across the loop.
          equipMap_.AddEntriesFrom(input, _map_equipMap_codec);
          break;
        }
        case 16: {
          AddSkillPoint = input.ReadUInt32();
          break;
        }
        case 24: {
          ResonanceLvl = input.ReadUInt32();
          break;
        }
      }
    }
  }
}

/// <summary>
/// Three scalar fields, two unsigned and one signed, all defaulting to zero; a message with every
/// field zero and no unknown fields serializes to zero bytes.
/// </summary>
public sealed class WingEquipPutOn : pb::IMessage<WingEquipPutOn> {
  private static readonly pb::MessageParser<WingEquipPutOn> _parser = new pb::MessageParser<WingEquipPutOn>(() => new WingEquipPutOn());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<WingEquipPutOn> Parser { get { return _parser; } }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[587]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipPutOn() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipPutOn(WingEquipPutOn other) : this() {
    // Only value types here, so plain assignment copies them; the unknown-field set is the one
    // member that goes through a clone.
    objID_ = other.objID_;
    pos_ = other.pos_;
    ret_ = other.ret_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipPutOn Clone() {
    return new WingEquipPutOn(this);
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
    return Equals(other as WingEquipPutOn);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(WingEquipPutOn other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares the three fields in declaration order, then the unknown fields.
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
    // Example: ObjID = 5 and Pos = 2 write 0x08 0x05 0x10 0x02, four bytes, which CalculateSize
    // reports as (1 + 1) + (1 + 1).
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
      // Ret uses the int32 encoding, so a negative value costs ten varint bytes, a cost
      // CalculateSize counts the same way.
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
  public void MergeFrom(WingEquipPutOn other) {
    if (other == null) {
      return;
    }
    // With ObjID 0 in other the existing ObjID stays, following the same zero-means-absent rule as
    // the other fields.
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
    // Tags 8, 16 and 24 are fields 1, 2 and 3 as varints; any other tag is kept as an unknown
    // field.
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
          Pos = input.ReadUInt32();
          break;
        }
        case 24: {
          Ret = input.ReadInt32();
          break;
        }
      }
    }
  }
}

/// <summary>
/// Same shape and wire layout as WingEquipPutOn: two unsigned fields and one signed field under
/// tags 8, 16 and 24, with only the names differing.
/// </summary>
public sealed class WingEquipUpgrade : pb::IMessage<WingEquipUpgrade> {
  private static readonly pb::MessageParser<WingEquipUpgrade> _parser = new pb::MessageParser<WingEquipUpgrade>(() => new WingEquipUpgrade());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<WingEquipUpgrade> Parser { get { return _parser; } }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[588]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipUpgrade() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipUpgrade(WingEquipUpgrade other) : this() {
    bagType_ = other.bagType_;
    value_ = other.value_;
    ret_ = other.ret_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public WingEquipUpgrade Clone() {
    return new WingEquipUpgrade(this);
  }

  /// <summary>Field number for the "bagType" field.</summary>
  public const int BagTypeFieldNumber = 1;
  private uint bagType_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint BagType {
    get { return bagType_; }
    set {
      bagType_ = value;
    }
  }

  /// <summary>Field number for the "value" field.</summary>
  public const int ValueFieldNumber = 2;
  private uint value_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Value {
    get { return value_; }
    set {
      // The setter's implicit parameter value is stored into the backing field value_; the two
      // names differ only by the trailing underscore.
      value_ = value;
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
    return Equals(other as WingEquipUpgrade);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(WingEquipUpgrade other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (BagType != other.BagType) return false;
    if (Value != other.Value) return false;
    if (Ret != other.Ret) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // BagType = 0 adds nothing to the hash, matching its omission from the wire.
    if (BagType != 0) hash ^= BagType.GetHashCode();
    if (Value != 0) hash ^= Value.GetHashCode();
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
    // Fields are written in order 1 to 3, each skipped when zero.
    if (BagType != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(BagType);
    }
    if (Value != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(Value);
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
    if (BagType != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BagType);
    }
    if (Value != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Value);
    }
    // With BagType = 1, Value = 200 and Ret = 0 this returns (1 + 1) + (1 + 2) = 5, since 200
    // needs a two-byte varint.
    if (Ret != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(WingEquipUpgrade other) {
    if (other == null) {
      return;
    }
    if (other.BagType != 0) {
      BagType = other.BagType;
    }
    // Merging a message whose Value is 0 keeps this message's Value.
    if (other.Value != 0) {
      Value = other.Value;
    }
    if (other.Ret != 0) {
      Ret = other.Ret;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Reads until the end of input; a repeated tag overwrites the earlier value, and unknown tags
    // are kept for re-serialization.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          BagType = input.ReadUInt32();
          break;
        }
        case 16: {
          Value = input.ReadUInt32();
          break;
        }
        case 24: {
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
