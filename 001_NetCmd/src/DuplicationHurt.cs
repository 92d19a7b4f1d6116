/*
 * Holds one record of twenty scalar values (ids, a name, counts and scores) as a Protocol Buffers
 * message, and converts it to and from the binary wire format. Reading goes through Parser, which
 * creates an empty instance and fills it through MergeFrom(CodedInputStream). Writing relies on
 * CalculateSize and WriteTo agreeing byte for byte, because both skip every field that is zero or
 * an empty string. Tags that are not recognised on read are kept in _unknownFields and travel with
 * the message through writing, equality, hashing, cloning and merging. Each of those methods walks
 * the same field list, so a new field must be added to every one of them.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using sys = global::System;
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

namespace NetCmd {
  /// <summary>
  /// Sealed message type whose state is only the twenty backing fields plus _unknownFields; every
  /// member below reads or writes just that state.
  /// </summary>
  public sealed class DuplicationHurt : pb::IMessage<DuplicationHurt> {
  /// <summary>
  /// One shared parser for all callers; its factory makes a blank message that the parser then
  /// fills from input, so defaults come from the field initialisers.
  /// </summary>
  private static readonly pb::MessageParser<DuplicationHurt> _parser = new pb::MessageParser<DuplicationHurt>(() => new DuplicationHurt());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public static pb::MessageParser<DuplicationHurt> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public static pbr::MessageDescriptor Descriptor {
    // The descriptor is looked up by position in the shared reflection class's message list, so
    // this index must match where this message sits in that list.
    get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[242]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public DuplicationHurt() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public DuplicationHurt(DuplicationHurt other) : this() {
    // Every field is a value type or an immutable string, so plain assignment gives the copy no
    // shared mutable state with the source.
    playerId_ = other.playerId_;
    playerName_ = other.playerName_;
    hurt_ = other.hurt_;
    bearHurt_ = other.bearHurt_;
    treatment_ = other.treatment_;
    iSZip_ = other.iSZip_;
    integral_ = other.integral_;
    killCount_ = other.killCount_;
    assistingCount_ = other.assistingCount_;
    pvpScore_ = other.pvpScore_;
    weekIntegral_ = other.weekIntegral_;
    rank_ = other.rank_;
    refreshTime_ = other.refreshTime_;
    deadCount_ = other.deadCount_;
    championshipScore_ = other.championshipScore_;
    teamId_ = other.teamId_;
    scoring_ = other.scoring_;
    job_ = other.job_;
    gender_ = other.gender_;
    evaluation_ = other.evaluation_;
    // Unknown fields are cloned rather than shared, so merging more data into the copy later
    // leaves the source's set untouched.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public DuplicationHurt Clone() {
    // Clone goes through the copy constructor, so it carries unknown fields as well as the twenty
    // known ones.
    return new DuplicationHurt(this);
  }

  /// <summary>
  /// Each FieldNumberConstant is the protobuf field number; WriteTo and MergeFrom use it shifted
  /// left by three, with the wire type in the low bits, as the tag.
  /// </summary>
  public const int PlayerIdFieldNumber = 1;
  private ulong playerId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public ulong PlayerId {
    get { return playerId_; }
    set {
      playerId_ = value;
    }
  }

  public const int PlayerNameFieldNumber = 2;
  /// <summary>
  /// Starts as the empty string, not null, so Length checks in hashing, sizing, writing and merging
  /// never meet null.
  /// </summary>
  private string playerName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCode]
  public string PlayerName {
    get { return playerName_; }
    set {
      // A null assignment throws here, which keeps the non-null rule that the Length checks
      // elsewhere depend on.
      playerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  public const int HurtFieldNumber = 3;
  private long hurt_;
  /// <summary>
  /// 伤害
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public long Hurt {
    get { return hurt_; }
    set {
      hurt_ = value;
    }
  }

  public const int BearHurtFieldNumber = 4;
  private long bearHurt_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public long BearHurt {
    get { return bearHurt_; }
    set {
      bearHurt_ = value;
    }
  }

  public const int TreatmentFieldNumber = 5;
  private long treatment_;
  /// <summary>
  /// 治疗
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public long Treatment {
    get { return treatment_; }
    set {
      treatment_ = value;
    }
  }

  public const int ISZipFieldNumber = 6;
  private int iSZip_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int ISZip {
    get { return iSZip_; }
    set {
      iSZip_ = value;
    }
  }

  public const int IntegralFieldNumber = 7;
  private int integral_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Integral {
    get { return integral_; }
    set {
      integral_ = value;
    }
  }

  public const int KillCountFieldNumber = 8;
  private int killCount_;
  /// <summary>
  /// 击杀数
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int KillCount {
    get { return killCount_; }
    set {
      killCount_ = value;
    }
  }

  public const int AssistingCountFieldNumber = 9;
  private int assistingCount_;
  /// <summary>
  /// 助攻数
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int AssistingCount {
    get { return assistingCount_; }
    set {
      assistingCount_ = value;
    }
  }

  public const int PvpScoreFieldNumber = 10;
  private int pvpScore_;
  /// <summary>
  /// 分数
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int PvpScore {
    get { return pvpScore_; }
    set {
      pvpScore_ = value;
    }
  }

  public const int WeekIntegralFieldNumber = 11;
  private int weekIntegral_;
  /// <summary>
  /// 本周积分
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int WeekIntegral {
    get { return weekIntegral_; }
    set {
      weekIntegral_ = value;
    }
  }

  public const int RankFieldNumber = 12;
  private int rank_;
  /// <summary>
  /// 排名
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Rank {
    get { return rank_; }
    set {
      rank_ = value;
    }
  }

  public const int RefreshTimeFieldNumber = 13;
  private uint refreshTime_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public uint RefreshTime {
    get { return refreshTime_; }
    set {
      refreshTime_ = value;
    }
  }

  public const int DeadCountFieldNumber = 14;
  private int deadCount_;
  /// <summary>
  /// 死亡数
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int DeadCount {
    get { return deadCount_; }
    set {
      deadCount_ = value;
    }
  }

  public const int ChampionshipScoreFieldNumber = 15;
  private int championshipScore_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int ChampionshipScore {
    get { return championshipScore_; }
    set {
      championshipScore_ = value;
    }
  }

  /// <summary>
  /// This field and the four after it have numbers of 16 or more, so their tags no longer fit one
  /// byte; see WriteTo and CalculateSize.
  /// </summary>
  public const int TeamIdFieldNumber = 16;
  private uint teamId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public uint TeamId {
    get { return teamId_; }
    set {
      teamId_ = value;
    }
  }

  public const int ScoringFieldNumber = 17;
  private uint scoring_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public uint Scoring {
    get { return scoring_; }
    set {
      scoring_ = value;
    }
  }

  public const int JobFieldNumber = 18;
  private uint job_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public uint Job {
    get { return job_; }
    set {
      job_ = value;
    }
  }

  public const int GenderFieldNumber = 19;
  private uint gender_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public uint Gender {
    get { return gender_; }
    set {
      gender_ = value;
    }
  }

  public const int EvaluationFieldNumber = 20;
  private int evaluation_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  public int Evaluation {
    get { return evaluation_; }
    set {
      evaluation_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override bool Equals(object other) {
    // Any object that is not a DuplicationHurt, including null, becomes null through the cast and
    // so compares unequal.
    return Equals(other as DuplicationHurt);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public bool Equals(DuplicationHurt other) {
    // A null argument is never equal; the same reference returns true at once, before any field is
    // compared.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (PlayerId != other.PlayerId) return false;
    if (PlayerName != other.PlayerName) return false;
    if (Hurt != other.Hurt) return false;
    if (BearHurt != other.BearHurt) return false;
    if (Treatment != other.Treatment) return false;
    if (ISZip != other.ISZip) return false;
    if (Integral != other.Integral) return false;
    if (KillCount != other.KillCount) return false;
    if (AssistingCount != other.AssistingCount) return false;
    if (PvpScore != other.PvpScore) return false;
    if (WeekIntegral != other.WeekIntegral) return false;
    if (Rank != other.Rank) return false;
    if (RefreshTime != other.RefreshTime) return false;
    if (DeadCount != other.DeadCount) return false;
    if (ChampionshipScore != other.ChampionshipScore) return false;
    if (TeamId != other.TeamId) return false;
    if (Scoring != other.Scoring) return false;
    if (Job != other.Job) return false;
    if (Gender != other.Gender) return false;
    if (Evaluation != other.Evaluation) return false;
    // Unknown fields count toward equality, so two messages with the same known values but
    // different unrecognised data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override int GetHashCode() {
    // The hash starts at 1 and XORs in only non-default fields, so an all-default message with no
    // unknown fields hashes to 1. Equal messages always produce equal hashes.
    int hash = 1;
    if (PlayerId != 0UL) hash ^= PlayerId.GetHashCode();
    if (PlayerName.Length != 0) hash ^= PlayerName.GetHashCode();
    if (Hurt != 0L) hash ^= Hurt.GetHashCode();
    if (BearHurt != 0L) hash ^= BearHurt.GetHashCode();
    if (Treatment != 0L) hash ^= Treatment.GetHashCode();
    if (ISZip != 0) hash ^= ISZip.GetHashCode();
    if (Integral != 0) hash ^= Integral.GetHashCode();
    if (KillCount != 0) hash ^= KillCount.GetHashCode();
    if (AssistingCount != 0) hash ^= AssistingCount.GetHashCode();
    if (PvpScore != 0) hash ^= PvpScore.GetHashCode();
    if (WeekIntegral != 0) hash ^= WeekIntegral.GetHashCode();
    if (Rank != 0) hash ^= Rank.GetHashCode();
    if (RefreshTime != 0) hash ^= RefreshTime.GetHashCode();
    if (DeadCount != 0) hash ^= DeadCount.GetHashCode();
    if (ChampionshipScore != 0) hash ^= ChampionshipScore.GetHashCode();
    if (TeamId != 0) hash ^= TeamId.GetHashCode();
    if (Scoring != 0) hash ^= Scoring.GetHashCode();
    if (Job != 0) hash ^= Job.GetHashCode();
    if (Gender != 0) hash ^= Gender.GetHashCode();
    if (Evaluation != 0) hash ^= Evaluation.GetHashCode();
    // Unknown fields are mixed in only when at least one was read, which matches Equals treating
    // them as part of the value.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public override string ToString() {
    // Produces a JSON-style text of the message for logging and debugging; it is not meant as the
    // wire format.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void WriteTo(pb::CodedOutputStream output) {
    // Fields are written in ascending field-number order and only when non-default. A message
    // where every field is zero and PlayerName is empty writes no bytes at all.
    if (PlayerId != 0UL) {
      // Tag 8 is field 1 shifted left three, with wire type 0 (varint).
      output.WriteRawTag(8);
      output.WriteUInt64(PlayerId);
    }
    if (PlayerName.Length != 0) {
      // Tag 18 is field 2 with wire type 2 (length-delimited): 2 << 3 | 2 = 18. The string is
      // written as a length followed by its UTF-8 bytes.
      output.WriteRawTag(18);
      output.WriteString(PlayerName);
    }
    if (Hurt != 0L) {
      // Tag 24 is field 3 as a varint. A negative Hurt such as -1 is still written as a ten-byte
      // varint, because int64 is not zigzag-encoded.
      output.WriteRawTag(24);
      output.WriteInt64(Hurt);
    }
    if (BearHurt != 0L) {
      output.WriteRawTag(32);
      output.WriteInt64(BearHurt);
    }
    if (Treatment != 0L) {
      output.WriteRawTag(40);
      output.WriteInt64(Treatment);
    }
    if (ISZip != 0) {
      output.WriteRawTag(48);
      // Int32 values are sign-extended to 64 bits on the wire, so any negative value here takes
      // ten bytes, the same as a negative int64.
      output.WriteInt32(ISZip);
    }
    if (Integral != 0) {
      output.WriteRawTag(56);
      output.WriteInt32(Integral);
    }
    if (KillCount != 0) {
      output.WriteRawTag(64);
      output.WriteInt32(KillCount);
    }
    if (AssistingCount != 0) {
      output.WriteRawTag(72);
      output.WriteInt32(AssistingCount);
    }
    if (PvpScore != 0) {
      output.WriteRawTag(80);
      output.WriteInt32(PvpScore);
    }
    if (WeekIntegral != 0) {
      output.WriteRawTag(88);
      output.WriteInt32(WeekIntegral);
    }
    if (Rank != 0) {
      output.WriteRawTag(96);
      output.WriteInt32(Rank);
    }
    if (RefreshTime != 0) {
      output.WriteRawTag(104);
      output.WriteUInt32(RefreshTime);
    }
    if (DeadCount != 0) {
      output.WriteRawTag(112);
      output.WriteInt32(DeadCount);
    }
    if (ChampionshipScore != 0) {
      output.WriteRawTag(120);
      output.WriteInt32(ChampionshipScore);
    }
    if (TeamId != 0) {
      // Field 16 gives 16 << 3 = 128, which needs two varint bytes: 128 with the continuation bit,
      // then 1. The next four fields follow the same pattern (136, 144, 152 and 160, each followed
      // by 1).
      output.WriteRawTag(128, 1);
      output.WriteUInt32(TeamId);
    }
    if (Scoring != 0) {
      output.WriteRawTag(136, 1);
      output.WriteUInt32(Scoring);
    }
    if (Job != 0) {
      output.WriteRawTag(144, 1);
      output.WriteUInt32(Job);
    }
    if (Gender != 0) {
      output.WriteRawTag(152, 1);
      output.WriteUInt32(Gender);
    }
    if (Evaluation != 0) {
      output.WriteRawTag(160, 1);
      output.WriteInt32(Evaluation);
    }
    // Unrecognised tags that were read earlier are written last, after all known fields, so data
    // from a newer sender passes through unchanged.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public int CalculateSize() {
    // This must mirror WriteTo exactly, field by field, because callers size buffers from it
    // before writing.
    int size = 0;
    if (PlayerId != 0UL) {
      // One byte for the tag plus the varint length of the value. For example, PlayerId = 300
      // needs 9 bits, so it takes two varint bytes, giving 3 bytes in all.
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(PlayerId);
    }
    if (PlayerName.Length != 0) {
      // ComputeStringSize counts both the length prefix and the UTF-8 bytes. A five-letter ASCII
      // name adds 1 + 1 + 5 = 7 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerName);
    }
    if (Hurt != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Hurt);
    }
    if (BearHurt != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(BearHurt);
    }
    if (Treatment != 0L) {
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(Treatment);
    }
    if (ISZip != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ISZip);
    }
    if (Integral != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Integral);
    }
    if (KillCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(KillCount);
    }
    if (AssistingCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(AssistingCount);
    }
    if (PvpScore != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(PvpScore);
    }
    if (WeekIntegral != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(WeekIntegral);
    }
    if (Rank != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Rank);
    }
    if (RefreshTime != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RefreshTime);
    }
    if (DeadCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(DeadCount);
    }
    if (ChampionshipScore != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ChampionshipScore);
    }
    if (TeamId != 0) {
      // Two tag bytes here, matching the two-byte tags that WriteTo uses for fields 16 to 20.
      size += 2 + pb::CodedOutputStream.ComputeUInt32Size(TeamId);
    }
    if (Scoring != 0) {
      size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Scoring);
    }
    if (Job != 0) {
      size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Job);
    }
    if (Gender != 0) {
      size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Gender);
    }
    if (Evaluation != 0) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(Evaluation);
    }
    // Unknown fields add their own encoded size, matching the order in which WriteTo appends them.
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void MergeFrom(DuplicationHurt other) {
    // Merging from null does nothing and leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite. If this.Hurt is 5 and other.Hurt is 0, Hurt stays 5, so
    // merging can never reset a field to zero or to an empty name.
    if (other.PlayerId != 0UL) {
      PlayerId = other.PlayerId;
    }
    if (other.PlayerName.Length != 0) {
      PlayerName = other.PlayerName;
    }
    if (other.Hurt != 0L) {
      Hurt = other.Hurt;
    }
    if (other.BearHurt != 0L) {
      BearHurt = other.BearHurt;
    }
    if (other.Treatment != 0L) {
      Treatment = other.Treatment;
    }
    if (other.ISZip != 0) {
      ISZip = other.ISZip;
    }
    if (other.Integral != 0) {
      Integral = other.Integral;
    }
    if (other.KillCount != 0) {
      KillCount = other.KillCount;
    }
    if (other.AssistingCount != 0) {
      AssistingCount = other.AssistingCount;
    }
    if (other.PvpScore != 0) {
      PvpScore = other.PvpScore;
    }
    if (other.WeekIntegral != 0) {
      WeekIntegral = other.WeekIntegral;
    }
    if (other.Rank != 0) {
      Rank = other.Rank;
    }
    if (other.RefreshTime != 0) {
      RefreshTime = other.RefreshTime;
    }
    if (other.DeadCount != 0) {
      DeadCount = other.DeadCount;
    }
    if (other.ChampionshipScore != 0) {
      ChampionshipScore = other.ChampionshipScore;
    }
    if (other.TeamId != 0) {
      TeamId = other.TeamId;
    }
    if (other.Scoring != 0) {
      Scoring = other.Scoring;
    }
    if (other.Job != 0) {
      Job = other.Job;
    }
    if (other.Gender != 0) {
      Gender = other.Gender;
    }
    if (other.Evaluation != 0) {
      Evaluation = other.Evaluation;
    }
    // Unknown fields from both messages are combined rather than replaced, so nothing either side
    // kept is lost.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. A scalar field that appears
    // several times keeps the last value read.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any unmatched tag lands here, including a known field number sent with a different
          // wire type (field 3 as tag 26, for instance). It is stored in _unknownFields rather
          // than read into the property.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          // Values read here go through the property setters, the same path callers use.
          PlayerId = input.ReadUInt64();
          break;
        }
        case 18: {
          // ReadString yields a non-null string, so the null check in the setter passes.
          PlayerName = input.ReadString();
          break;
        }
        case 24: {
          Hurt = input.ReadInt64();
          break;
        }
        case 32: {
          BearHurt = input.ReadInt64();
          break;
        }
        case 40: {
          Treatment = input.ReadInt64();
          break;
        }
        case 48: {
          ISZip = input.ReadInt32();
          break;
        }
        case 56: {
          Integral = input.ReadInt32();
          break;
        }
        case 64: {
          KillCount = input.ReadInt32();
          break;
        }
        case 72: {
          AssistingCount = input.ReadInt32();
          break;
        }
        case 80: {
          PvpScore = input.ReadInt32();
          break;
        }
        case 88: {
          WeekIntegral = input.ReadInt32();
          break;
        }
        case 96: {
          Rank = input.ReadInt32();
          break;
        }
        case 104: {
          RefreshTime = input.ReadUInt32();
          break;
        }
        case 112: {
          DeadCount = input.ReadInt32();
          break;
        }
        case 120: {
          ChampionshipScore = input.ReadInt32();
          break;
        }
        // ReadTag decodes the two bytes 128 and 1 back into the single value 128, so a single case
        // label matches the two-byte tag written by WriteTo.
        case 128: {
          TeamId = input.ReadUInt32();
          break;
        }
        case 136: {
          Scoring = input.ReadUInt32();
          break;
        }
        case 144: {
          Job = input.ReadUInt32();
          break;
        }
        case 152: {
          Gender = input.ReadUInt32();
          break;
        }
        case 160: {
          Evaluation = input.ReadInt32();
          break;
        }
      }
    }
  }

  }
}

#endregion Designer generated code
