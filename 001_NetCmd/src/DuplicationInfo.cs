#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

#region Messages
/// <summary>
/// Carries one wave's data: field 1 is Wave, field 2 is ChoiceBlessing, field 3 is the repeated
/// BlessingList; DupTowerDefenseInfo holds these as list entries.
/// </summary>
public sealed class TowerDefenseWaveInfo : pb::IMessage<TowerDefenseWaveInfo> {
  /// <summary>
  /// Shared, stateless parser; ParseFrom calls the lambda to get a fresh instance and then merges
  /// the input bytes into it.
  /// </summary>
  private static readonly pb::MessageParser<TowerDefenseWaveInfo> _parser = new pb::MessageParser<TowerDefenseWaveInfo>(() => new TowerDefenseWaveInfo());
  /// <summary>
  /// Holds any field whose tag MergeFrom does not recognise; stays null until the first such field,
  /// and WriteTo writes it back out, so a decode-then-encode round trip keeps those bytes.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Makes the debugger step over this member; it does not change behaviour.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<TowerDefenseWaveInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Looks up entry 236 of the message types in NetcmdSunReflection's file descriptor; this index
    // must point at this message's entry, or reflection and JSON output describe the wrong fields.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[236]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public TowerDefenseWaveInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public TowerDefenseWaveInfo(TowerDefenseWaveInfo other) : this() {
    wave_ = other.wave_;
    choiceBlessing_ = other.choiceBlessing_;
    blessingList_ = other.blessingList_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public TowerDefenseWaveInfo Clone() {
    return new TowerDefenseWaveInfo(this);
  }

  /// <summary>
  /// Field numbers feed the wire tags: tag = number &lt;&lt; 3 | wire type, so field 1 as a varint
  /// (type 0) gives 8, the value WriteTo and MergeFrom use.
  /// </summary>
  public const int WaveFieldNumber = 1;
  /// <summary>
  /// A value of 0 counts as unset: it is skipped on write and on merge, so 0 and absent cannot be
  /// told apart.
  /// </summary>
  private uint wave_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Wave {
    get { return wave_; }
    set {
      wave_ = value;
    }
  }

  public const int ChoiceBlessingFieldNumber = 2;
  private uint choiceBlessing_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ChoiceBlessing {
    get { return choiceBlessing_; }
    set {
      choiceBlessing_ = value;
    }
  }

  public const int BlessingListFieldNumber = 3;
  /// <summary>
  /// Codec tag 26 is 3 &lt;&lt; 3 | 2 (length-delimited), so the list is written packed: one tag, a
  /// byte length, then each value as a varint. For {1, 300} that is tag 26, length 3, one byte for
  /// 1 and two for 300, five bytes in all.
  /// </summary>
  private static readonly pb::FieldCodec<uint> _repeated_blessingList_codec
      = pb::FieldCodec.ForUInt32(26);
  /// <summary>
  /// Readonly and never null; there is no setter, so callers change the list in place through
  /// BlessingList.
  /// </summary>
  private readonly pbc::RepeatedField<uint> blessingList_ = new pbc::RepeatedField<uint>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<uint> BlessingList {
    get { return blessingList_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    // The as-cast yields null for any other type, which the typed Equals turns into false.
    return Equals(other as TowerDefenseWaveInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(TowerDefenseWaveInfo other) {
    // Null is never equal; the same reference is equal without comparing fields.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Compares field by field; the list comparison goes element by element in order, so {1, 2} and
    // {2, 1} are unequal.
    if (Wave != other.Wave) return false;
    if (ChoiceBlessing != other.ChoiceBlessing) return false;
    if(!blessingList_.Equals(other.blessingList_)) return false;
    // The static object.Equals copes with a null unknown-field set on either side.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // Combines fields by XOR starting from 1; zero scalars are skipped, and equal messages feed
    // the same values in, so they hash alike.
    int hash = 1;
    if (Wave != 0) hash ^= Wave.GetHashCode();
    if (ChoiceBlessing != 0) hash ^= ChoiceBlessing.GetHashCode();
    hash ^= blessingList_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    // Produces the JSON diagnostic text, meant for logs and debugging rather than for data
    // exchange.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    // Zero is the default and is left out; a reader that sees no field 1 gets 0 anyway.
    if (Wave != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(Wave);
    }
    if (ChoiceBlessing != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(ChoiceBlessing);
    }
    // Writes nothing when the list is empty, otherwise the packed block described at the codec.
    blessingList_.WriteTo(output, _repeated_blessingList_codec);
    // Unknown fields go last, after all known ones.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    // Must match WriteTo byte for byte. Example: Wave = 300 adds 1 tag byte plus a 2-byte varint,
    // so 3; a Wave of 0 adds nothing.
    int size = 0;
    if (Wave != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Wave);
    }
    if (ChoiceBlessing != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChoiceBlessing);
    }
    size += blessingList_.CalculateSize(_repeated_blessingList_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(TowerDefenseWaveInfo other) {
    // Merging null is a no-op.
    if (other == null) {
      return;
    }
    // Only nonzero values overwrite, so a merge can never reset a field back to 0.
    if (other.Wave != 0) {
      Wave = other.Wave;
    }
    if (other.ChoiceBlessing != 0) {
      ChoiceBlessing = other.ChoiceBlessing;
    }
    // Appends rather than replaces: merging {1, 2} into {2} gives {2, 1, 2}.
    blessingList_.Add(other.blessingList_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
    // loop; when this message is nested, the caller's ReadMessage sets that limit.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        // Tags not listed below are kept in _unknownFields rather than dropped.
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        // A repeated occurrence of a scalar field overwrites the earlier one, so the last value
        // read wins.
        case 8: {
          Wave = input.ReadUInt32();
          break;
        }
        case 16: {
          ChoiceBlessing = input.ReadUInt32();
          break;
        }
        // Tag 26 is the packed form and tag 24 (3 << 3 | 0) a single unpacked varint; accepting
        // both lets either encoding decode into the same list.
        case 26:
        case 24: {
          blessingList_.AddEntriesFrom(input, _repeated_blessingList_codec);
          break;
        }
      }
    }
  }

}

/// <summary>
/// Groups tower-defense data: Score (field 1), TeamScore (field 2) and a repeated list of
/// TowerDefenseWaveInfo (field 3); DuplicationInfo holds one as TdInfo.
/// </summary>
public sealed class DupTowerDefenseInfo : pb::IMessage<DupTowerDefenseInfo> {
  private static readonly pb::MessageParser<DupTowerDefenseInfo> _parser = new pb::MessageParser<DupTowerDefenseInfo>(() => new DupTowerDefenseInfo());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DupTowerDefenseInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Entry 237 of the same descriptor's message types, the next index after
    // TowerDefenseWaveInfo's 236.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[237]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DupTowerDefenseInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DupTowerDefenseInfo(DupTowerDefenseInfo other) : this() {
    score_ = other.score_;
    teamScore_ = other.teamScore_;
    waveList_ = other.waveList_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DupTowerDefenseInfo Clone() {
    return new DupTowerDefenseInfo(this);
  }

  /// <summary>
  /// Field 1, written as varint tag 8 only when nonzero.
  /// </summary>
  public const int ScoreFieldNumber = 1;
  private uint score_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Score {
    get { return score_; }
    set {
      score_ = value;
    }
  }

  public const int TeamScoreFieldNumber = 2;
  private uint teamScore_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint TeamScore {
    get { return teamScore_; }
    set {
      teamScore_ = value;
    }
  }

  public const int WaveListFieldNumber = 3;
  /// <summary>
  /// Each wave is written as its own tag 26 (3 &lt;&lt; 3 | 2), then a length, then that wave's
  /// bytes; reading goes through TowerDefenseWaveInfo.Parser.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.TowerDefenseWaveInfo> _repeated_waveList_codec
      = pb::FieldCodec.ForMessage(26, global::NetCmd.TowerDefenseWaveInfo.Parser);
  private readonly pbc::RepeatedField<global::NetCmd.TowerDefenseWaveInfo> waveList_ = new pbc::RepeatedField<global::NetCmd.TowerDefenseWaveInfo>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.TowerDefenseWaveInfo> WaveList {
    get { return waveList_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as DupTowerDefenseInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DupTowerDefenseInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Score != other.Score) return false;
    if (TeamScore != other.TeamScore) return false;
    // Waves compare in order through TowerDefenseWaveInfo.Equals, so the same waves in a different
    // order are unequal.
    if(!waveList_.Equals(other.waveList_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (Score != 0) hash ^= Score.GetHashCode();
    if (TeamScore != 0) hash ^= TeamScore.GetHashCode();
    hash ^= waveList_.GetHashCode();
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
    if (Score != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(Score);
    }
    if (TeamScore != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(TeamScore);
    }
    // Writes one length-delimited block per wave, in list order; an empty list writes nothing.
    waveList_.WriteTo(output, _repeated_waveList_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (Score != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Score);
    }
    if (TeamScore != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TeamScore);
    }
    // Each element costs 1 tag byte, a varint length and that wave's CalculateSize.
    size += waveList_.CalculateSize(_repeated_waveList_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(DupTowerDefenseInfo other) {
    if (other == null) {
      return;
    }
    if (other.Score != 0) {
      Score = other.Score;
    }
    if (other.TeamScore != 0) {
      TeamScore = other.TeamScore;
    }
    // Appends the other message's waves; entries with the same Wave number are not combined.
    waveList_.Add(other.waveList_);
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
          Score = input.ReadUInt32();
          break;
        }
        case 16: {
          TeamScore = input.ReadUInt32();
          break;
        }
        // Each tag-26 occurrence adds one TowerDefenseWaveInfo read from a length-delimited block.
        case 26: {
          waveList_.AddEntriesFrom(input, _repeated_waveList_codec);
          break;
        }
      }
    }
  }

}

/// <summary>
/// Top-level state message: three int32 fields (1–3), six uint32 fields (5–10), three repeated
/// message lists (4, 11, 12) and two optional submessages (13, 14).
/// </summary>
public sealed class DuplicationInfo : pb::IMessage<DuplicationInfo> {
  private static readonly pb::MessageParser<DuplicationInfo> _parser = new pb::MessageParser<DuplicationInfo>(() => new DuplicationInfo());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DuplicationInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Entry 238 of the message types in NetcmdSunReflection's file descriptor.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[238]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DuplicationInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DuplicationInfo(DuplicationInfo other) : this() {
    optType_ = other.optType_;
    dmID_ = other.dmID_;
    state_ = other.state_;
    monList_ = other.monList_.Clone();
    remainTime_ = other.remainTime_;
    epicScores_ = other.epicScores_;
    epicBossAppearTime_ = other.epicBossAppearTime_;
    activateStarNum_ = other.activateStarNum_;
    playerNum_ = other.playerNum_;
    allDeadTime_ = other.allDeadTime_;
    collectList_ = other.collectList_.Clone();
    monsterHpList_ = other.monsterHpList_.Clone();
    championshipInfo_ = other.championshipInfo_ != null ? other.championshipInfo_.Clone() : null;
    tdInfo_ = other.tdInfo_ != null ? other.tdInfo_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DuplicationInfo Clone() {
    return new DuplicationInfo(this);
  }

  public const int OptTypeFieldNumber = 1;
  /// <summary>
  /// Signed int32; WriteInt32 encodes a negative value as a 10-byte varint, so a negative value
  /// makes the message larger than a small positive one.
  /// </summary>
  private int optType_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int OptType {
    get { return optType_; }
    set {
      optType_ = value;
    }
  }

  public const int DmIDFieldNumber = 2;
  private int dmID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int DmID {
    get { return dmID_; }
    set {
      dmID_ = value;
    }
  }

  public const int StateFieldNumber = 3;
  private int state_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int State {
    get { return state_; }
    set {
      state_ = value;
    }
  }

  public const int MonListFieldNumber = 4;
  /// <summary>
  /// Tag 34 is 4 &lt;&lt; 3 | 2: each NewDuplicationKill is written as its own length-delimited
  /// block.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.NewDuplicationKill> _repeated_monList_codec
      = pb::FieldCodec.ForMessage(34, global::NetCmd.NewDuplicationKill.Parser);
  private readonly pbc::RepeatedField<global::NetCmd.NewDuplicationKill> monList_ = new pbc::RepeatedField<global::NetCmd.NewDuplicationKill>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.NewDuplicationKill> MonList {
    get { return monList_; }
  }

  public const int RemainTimeFieldNumber = 5;
  /// <summary>
  /// Field 5, tag 40 (5 &lt;&lt; 3); written only when nonzero.
  /// </summary>
  private uint remainTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint RemainTime {
    get { return remainTime_; }
    set {
      remainTime_ = value;
    }
  }

  public const int EpicScoresFieldNumber = 6;
  private uint epicScores_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint EpicScores {
    get { return epicScores_; }
    set {
      epicScores_ = value;
    }
  }

  public const int EpicBossAppearTimeFieldNumber = 7;
  private uint epicBossAppearTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint EpicBossAppearTime {
    get { return epicBossAppearTime_; }
    set {
      epicBossAppearTime_ = value;
    }
  }

  public const int ActivateStarNumFieldNumber = 8;
  private uint activateStarNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint ActivateStarNum {
    get { return activateStarNum_; }
    set {
      activateStarNum_ = value;
    }
  }

  public const int PlayerNumFieldNumber = 9;
  private uint playerNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint PlayerNum {
    get { return playerNum_; }
    set {
      playerNum_ = value;
    }
  }

  public const int AllDeadTimeFieldNumber = 10;
  private uint allDeadTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint AllDeadTime {
    get { return allDeadTime_; }
    set {
      allDeadTime_ = value;
    }
  }

  public const int CollectListFieldNumber = 11;
  /// <summary>
  /// Tag 90 is 11 &lt;&lt; 3 | 2, one block per NewDuplicationCollect.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.NewDuplicationCollect> _repeated_collectList_codec
      = pb::FieldCodec.ForMessage(90, global::NetCmd.NewDuplicationCollect.Parser);
  private readonly pbc::RepeatedField<global::NetCmd.NewDuplicationCollect> collectList_ = new pbc::RepeatedField<global::NetCmd.NewDuplicationCollect>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.NewDuplicationCollect> CollectList {
    get { return collectList_; }
  }

  public const int MonsterHpListFieldNumber = 12;
  /// <summary>
  /// Tag 98 is 12 &lt;&lt; 3 | 2, one block per NewDuplicationMonsterHp.
  /// </summary>
  private static readonly pb::FieldCodec<global::NetCmd.NewDuplicationMonsterHp> _repeated_monsterHpList_codec
      = pb::FieldCodec.ForMessage(98, global::NetCmd.NewDuplicationMonsterHp.Parser);
  private readonly pbc::RepeatedField<global::NetCmd.NewDuplicationMonsterHp> monsterHpList_ = new pbc::RepeatedField<global::NetCmd.NewDuplicationMonsterHp>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::NetCmd.NewDuplicationMonsterHp> MonsterHpList {
    get { return monsterHpList_; }
  }

  public const int ChampionshipInfoFieldNumber = 13;
  /// <summary>
  /// Unlike the scalars, presence is tracked here: null means absent, and a set but empty object is
  /// still written.
  /// </summary>
  private global::NetCmd.DupChampionshipInfo championshipInfo_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::NetCmd.DupChampionshipInfo ChampionshipInfo {
    get { return championshipInfo_; }
    set {
      championshipInfo_ = value;
    }
  }

  public const int TdInfoFieldNumber = 14;
  /// <summary>
  /// Holds the DupTowerDefenseInfo message from this file; null means absent.
  /// </summary>
  private global::NetCmd.DupTowerDefenseInfo tdInfo_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::NetCmd.DupTowerDefenseInfo TdInfo {
    get { return tdInfo_; }
    set {
      tdInfo_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as DuplicationInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DuplicationInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (OptType != other.OptType) return false;
    if (DmID != other.DmID) return false;
    if (State != other.State) return false;
    if(!monList_.Equals(other.monList_)) return false;
    if (RemainTime != other.RemainTime) return false;
    if (EpicScores != other.EpicScores) return false;
    if (EpicBossAppearTime != other.EpicBossAppearTime) return false;
    if (ActivateStarNum != other.ActivateStarNum) return false;
    if (PlayerNum != other.PlayerNum) return false;
    if (AllDeadTime != other.AllDeadTime) return false;
    if(!collectList_.Equals(other.collectList_)) return false;
    if(!monsterHpList_.Equals(other.monsterHpList_)) return false;
    // object.Equals treats two nulls as equal and one null as unequal, then defers to the
    // submessage's own Equals.
    if (!object.Equals(ChampionshipInfo, other.ChampionshipInfo)) return false;
    if (!object.Equals(TdInfo, other.TdInfo)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (OptType != 0) hash ^= OptType.GetHashCode();
    if (DmID != 0) hash ^= DmID.GetHashCode();
    if (State != 0) hash ^= State.GetHashCode();
    hash ^= monList_.GetHashCode();
    if (RemainTime != 0) hash ^= RemainTime.GetHashCode();
    if (EpicScores != 0) hash ^= EpicScores.GetHashCode();
    if (EpicBossAppearTime != 0) hash ^= EpicBossAppearTime.GetHashCode();
    if (ActivateStarNum != 0) hash ^= ActivateStarNum.GetHashCode();
    if (PlayerNum != 0) hash ^= PlayerNum.GetHashCode();
    if (AllDeadTime != 0) hash ^= AllDeadTime.GetHashCode();
    hash ^= collectList_.GetHashCode();
    hash ^= monsterHpList_.GetHashCode();
    // Absent submessages add nothing to the hash.
    if (championshipInfo_ != null) hash ^= ChampionshipInfo.GetHashCode();
    if (tdInfo_ != null) hash ^= TdInfo.GetHashCode();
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
    // Fields are written in field-number order, with each list in its numeric slot.
    if (OptType != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(OptType);
    }
    if (DmID != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(DmID);
    }
    if (State != 0) {
      // Tag 24 is 3 << 3 | 0, field 3 as a varint.
      output.WriteRawTag(24);
      output.WriteInt32(State);
    }
    monList_.WriteTo(output, _repeated_monList_codec);
    if (RemainTime != 0) {
      output.WriteRawTag(40);
      output.WriteUInt32(RemainTime);
    }
    if (EpicScores != 0) {
      output.WriteRawTag(48);
      output.WriteUInt32(EpicScores);
    }
    if (EpicBossAppearTime != 0) {
      output.WriteRawTag(56);
      output.WriteUInt32(EpicBossAppearTime);
    }
    if (ActivateStarNum != 0) {
      output.WriteRawTag(64);
      output.WriteUInt32(ActivateStarNum);
    }
    if (PlayerNum != 0) {
      output.WriteRawTag(72);
      output.WriteUInt32(PlayerNum);
    }
    if (AllDeadTime != 0) {
      output.WriteRawTag(80);
      output.WriteUInt32(AllDeadTime);
    }
    collectList_.WriteTo(output, _repeated_collectList_codec);
    monsterHpList_.WriteTo(output, _repeated_monsterHpList_codec);
    if (championshipInfo_ != null) {
      // Tag 106 is 13 << 3 | 2; WriteMessage then writes the submessage's CalculateSize as a
      // length prefix followed by its bytes.
      output.WriteRawTag(106);
      output.WriteMessage(ChampionshipInfo);
    }
    if (tdInfo_ != null) {
      // Tag 114 is 14 << 3 | 2. A non-null TdInfo with every field at default is still written, as
      // tag 114 plus a zero length.
      output.WriteRawTag(114);
      output.WriteMessage(TdInfo);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (OptType != 0) {
      // Example: OptType = -1 costs 1 tag byte plus 10 varint bytes, 11 in all; OptType = 5 costs
      // 2.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptType);
    }
    if (DmID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(DmID);
    }
    if (State != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(State);
    }
    size += monList_.CalculateSize(_repeated_monList_codec);
    if (RemainTime != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RemainTime);
    }
    if (EpicScores != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(EpicScores);
    }
    if (EpicBossAppearTime != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(EpicBossAppearTime);
    }
    if (ActivateStarNum != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ActivateStarNum);
    }
    if (PlayerNum != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PlayerNum);
    }
    if (AllDeadTime != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(AllDeadTime);
    }
    size += collectList_.CalculateSize(_repeated_collectList_codec);
    size += monsterHpList_.CalculateSize(_repeated_monsterHpList_codec);
    if (championshipInfo_ != null) {
      // 1 tag byte plus ComputeMessageSize, which counts the length prefix and the submessage
      // body.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ChampionshipInfo);
    }
    if (tdInfo_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TdInfo);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(DuplicationInfo other) {
    if (other == null) {
      return;
    }
    if (other.OptType != 0) {
      OptType = other.OptType;
    }
    if (other.DmID != 0) {
      DmID = other.DmID;
    }
    if (other.State != 0) {
      State = other.State;
    }
    // Lists are appended, never replaced.
    monList_.Add(other.monList_);
    if (other.RemainTime != 0) {
      RemainTime = other.RemainTime;
    }
    if (other.EpicScores != 0) {
      EpicScores = other.EpicScores;
    }
    if (other.EpicBossAppearTime != 0) {
      EpicBossAppearTime = other.EpicBossAppearTime;
    }
    if (other.ActivateStarNum != 0) {
      ActivateStarNum = other.ActivateStarNum;
    }
    if (other.PlayerNum != 0) {
      PlayerNum = other.PlayerNum;
    }
    if (other.AllDeadTime != 0) {
      AllDeadTime = other.AllDeadTime;
    }
    collectList_.Add(other.collectList_);
    monsterHpList_.Add(other.monsterHpList_);
    // Submessages merge field by field: an empty target is made first, then the other's nonzero
    // fields overwrite and its lists append. The target keeps its own object and never takes the
    // other's reference.
    if (other.championshipInfo_ != null) {
      if (championshipInfo_ == null) {
        championshipInfo_ = new global::NetCmd.DupChampionshipInfo();
      }
      ChampionshipInfo.MergeFrom(other.ChampionshipInfo);
    }
    if (other.tdInfo_ != null) {
      if (tdInfo_ == null) {
        tdInfo_ = new global::NetCmd.DupTowerDefenseInfo();
      }
      TdInfo.MergeFrom(other.TdInfo);
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Reads tag by tag until ReadTag returns 0.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          OptType = input.ReadInt32();
          break;
        }
        case 16: {
          DmID = input.ReadInt32();
          break;
        }
        case 24: {
          State = input.ReadInt32();
          break;
        }
        // Each tag-34 occurrence adds one NewDuplicationKill.
        case 34: {
          monList_.AddEntriesFrom(input, _repeated_monList_codec);
          break;
        }
        case 40: {
          RemainTime = input.ReadUInt32();
          break;
        }
        case 48: {
          EpicScores = input.ReadUInt32();
          break;
        }
        case 56: {
          EpicBossAppearTime = input.ReadUInt32();
          break;
        }
        case 64: {
          ActivateStarNum = input.ReadUInt32();
          break;
        }
        case 72: {
          PlayerNum = input.ReadUInt32();
          break;
        }
        case 80: {
          AllDeadTime = input.ReadUInt32();
          break;
        }
        case 90: {
          collectList_.AddEntriesFrom(input, _repeated_collectList_codec);
          break;
        }
        case 98: {
          monsterHpList_.AddEntriesFrom(input, _repeated_monsterHpList_codec);
          break;
        }
        // A second field-13 block merges into the existing object rather than replacing it, so its
        // fields combine with those already read.
        case 106: {
          if (championshipInfo_ == null) {
            championshipInfo_ = new global::NetCmd.DupChampionshipInfo();
          }
          input.ReadMessage(championshipInfo_);
          break;
        }
        case 114: {
          // Same rule for field 14: later blocks merge into the one DupTowerDefenseInfo already
          // present.
          if (tdInfo_ == null) {
            tdInfo_ = new global::NetCmd.DupTowerDefenseInfo();
          }
          input.ReadMessage(tdInfo_);
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
