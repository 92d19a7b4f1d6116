/*
 * Defines two protocol-buffer messages: a team record with a repeated list of member messages, and
 * a flat per-player record. Each can copy, compare, hash, size, write and read itself in the
 * protobuf wire format. Reading goes through the static Parser, which builds an empty instance and
 * fills it from a CodedInputStream through MergeFrom. Writing callers usually ask CalculateSize
 * first and then call WriteTo, so the two must count exactly the same bytes. Both messages follow
 * proto3 rules: a zero field is not written, hashed or merged, and unrecognised tags are kept in
 * _unknownFields and written back after the known fields.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace NetCmd {
  /// <summary>
  /// Team message with six unsigned 32-bit scalar fields numbered 1 to 6 and a repeated member list
  /// numbered 7; instances are mutable, and every setter stores the value as given.
  /// </summary>
  public sealed class ChallengerFortressTeam : pb::IMessage<ChallengerFortressTeam> {
    /// <summary>
    /// Holds fields read from input whose tags match none of the switch cases. It stays null until
    /// the first such field arrives, which is why every use below either checks for null or goes
    /// through UnknownFieldSet helpers that accept null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// These field-number constants match the numbers encoded in the tags below. A tag is the field
    /// number shifted left three bits and ORed with the wire type, so field 1 as a varint gives 1
    /// &lt;&lt; 3 | 0 = 8.
    /// </summary>
    public const int TeamIdFieldNumber = 1;
    private uint teamId_;
    public const int RankFieldNumber = 2;
    private uint rank_;
    public const int PointsFieldNumber = 3;
    private uint points_;
    public const int TeamLevelFieldNumber = 4;
    private uint teamLevel_;
    public const int TeamNumberFieldNumber = 5;
    private uint teamNumber_;
    public const int LeftTeamFieldNumber = 6;
    private uint leftTeam_;
    public const int MemberInfoFieldNumber = 7;
    /// <summary>
    /// Shared parser whose factory gives each parse a fresh empty instance, so parsed messages
    /// never share state through it.
    /// </summary>
    private static readonly pb::MessageParser<ChallengerFortressTeam> _parser = new pb::MessageParser<ChallengerFortressTeam>(() => new ChallengerFortressTeam());
    /// <summary>
    /// Readonly and exposed only through a getter, so callers add and remove members in place
    /// instead of replacing the list; the copy constructor is the one place it is assigned from
    /// elsewhere.
    /// </summary>
    private readonly pb::Collections.RepeatedField<global::NetCmd.ChallengerFortressTeamMember> memberInfo_ = new pb::Collections.RepeatedField<global::NetCmd.ChallengerFortressTeamMember>();
    /// <summary>
    /// Tag 58 is field 7 with wire type 2 (7 &lt;&lt; 3 | 2 = 58), so each member is written as a
    /// length-prefixed embedded message. The same codec is used for writing, sizing and reading,
    /// which keeps the three in agreement.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.ChallengerFortressTeamMember> _repeated_memberInfo_codec
        = pb::FieldCodec.ForMessage(58, global::NetCmd.ChallengerFortressTeamMember.Parser);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ChallengerFortressTeam> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message by its position in the shared reflection descriptor's message list,
      // so the index must stay in step with the order of messages in that descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[540]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChallengerFortressTeam() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChallengerFortressTeam(ChallengerFortressTeam other) : this() {
      teamId_ = other.teamId_;
      rank_ = other.rank_;
      points_ = other.points_;
      teamLevel_ = other.teamLevel_;
      teamNumber_ = other.teamNumber_;
      leftTeam_ = other.leftTeam_;
      memberInfo_ = other.memberInfo_.Clone();
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChallengerFortressTeam Clone() {
      return new ChallengerFortressTeam(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint TeamId {
      get { return teamId_; }
      set {
        teamId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Rank {
      get { return rank_; }
      set {
        rank_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Points {
      get { return points_; }
      set {
        points_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint TeamLevel {
      get { return teamLevel_; }
      set {
        teamLevel_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint TeamNumber {
      get { return teamNumber_; }
      set {
        teamNumber_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint LeftTeam {
      get { return leftTeam_; }
      set {
        leftTeam_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::Collections.RepeatedField<global::NetCmd.ChallengerFortressTeamMember> MemberInfo {
      get { return memberInfo_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A null or non-team object becomes null through the as cast, and the typed overload then
      // returns false.
      return Equals(other as ChallengerFortressTeam);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ChallengerFortressTeam other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same-reference check is only a shortcut; the field-by-field comparison below would
      // also return true.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TeamId != other.TeamId) return false;
      if (Rank != other.Rank) return false;
      if (Points != other.Points) return false;
      if (TeamLevel != other.TeamLevel) return false;
      if (TeamNumber != other.TeamNumber) return false;
      if (LeftTeam != other.LeftTeam) return false;
      // RepeatedField equality compares the count and then the elements in order, so the same
      // members in a different order make two teams unequal.
      if(!memberInfo_.Equals(other.memberInfo_)) return false;
      // Static object.Equals treats two null unknown-field sets as equal, and a null set against a
      // non-null one as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Zero fields are skipped, so a field left at its default adds nothing, matching WriteTo,
      // which also omits zeros. XOR makes the result independent of the order in which fields are
      // mixed in.
      int hash = 1;
      if (TeamId != 0) hash ^= TeamId.GetHashCode();
      if (Rank != 0) hash ^= Rank.GetHashCode();
      if (Points != 0) hash ^= Points.GetHashCode();
      if (TeamLevel != 0) hash ^= TeamLevel.GetHashCode();
      if (TeamNumber != 0) hash ^= TeamNumber.GetHashCode();
      if (LeftTeam != 0) hash ^= LeftTeam.GetHashCode();
      // The list's hash is mixed in unconditionally, even when the list is empty.
      hash ^= memberInfo_.GetHashCode();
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
      // Each scalar is emitted only when non-zero, in field-number order, as one tag byte followed
      // by the value as a varint; for example, TeamId 5 writes the bytes 8 and 5.
      if (TeamId != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(TeamId);
      }
      if (Rank != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Rank);
      }
      if (Points != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Points);
      }
      if (TeamLevel != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(TeamLevel);
      }
      if (TeamNumber != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(TeamNumber);
      }
      if (LeftTeam != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(LeftTeam);
      }
      // Writes one tag-58 entry per member, each with its byte length in front; an empty list
      // writes nothing.
      memberInfo_.WriteTo(output, _repeated_memberInfo_codec);
      // Unknown fields go last, after all known fields, so anything read but not understood is
      // passed on when the message is written again.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must mirror WriteTo byte for byte. Every field number here is below 16, so its tag fits in
      // one varint byte, hence the 1 +. The value takes 1 to 5 bytes: TeamId 300 needs 2, giving 3
      // in total.
      int size = 0;
      if (TeamId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TeamId);
      }
      if (Rank != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Rank);
      }
      if (Points != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Points);
      }
      if (TeamLevel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TeamLevel);
      }
      if (TeamNumber != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TeamNumber);
      }
      if (LeftTeam != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(LeftTeam);
      }
      // Counts each member's tag, length prefix and body; an empty list adds 0.
      size += memberInfo_.CalculateSize(_repeated_memberInfo_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ChallengerFortressTeam other) {
      // Merging from null leaves this instance unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so a merge can never reset a field to zero; clearing a
      // field means setting it directly.
      if (other.TeamId != 0) {
        TeamId = other.TeamId;
      }
      if (other.Rank != 0) {
        Rank = other.Rank;
      }
      if (other.Points != 0) {
        Points = other.Points;
      }
      if (other.TeamLevel != 0) {
        TeamLevel = other.TeamLevel;
      }
      if (other.TeamNumber != 0) {
        TeamNumber = other.TeamNumber;
      }
      if (other.LeftTeam != 0) {
        LeftTeam = other.LeftTeam;
      }
      // Members from other are appended after the existing ones rather than replacing them, so
      // merging the same team twice doubles the list.
      memberInfo_.Add(other.memberInfo_);
      // Combines both unknown-field sets; either side may be null.
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Fields may arrive in any
      // order, and a repeated scalar tag overwrites the earlier value, so the last occurrence
      // wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any unlisted tag, including a known field number sent with a different wire type, is
            // stored in _unknownFields rather than dropped, so it survives a read-then-write round
            // trip.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            TeamId = input.ReadUInt32();
            break;
          }
          case 16: {
            Rank = input.ReadUInt32();
            break;
          }
          case 24: {
            Points = input.ReadUInt32();
            break;
          }
          case 32: {
            TeamLevel = input.ReadUInt32();
            break;
          }
          case 40: {
            TeamNumber = input.ReadUInt32();
            break;
          }
          case 48: {
            LeftTeam = input.ReadUInt32();
            break;
          }
          case 58: {
            // Each tag-58 occurrence adds members to the list, so members spread through the input
            // are gathered in the order they appear.
            memberInfo_.AddEntriesFrom(input, _repeated_memberInfo_codec);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Per-player record with nine unsigned scalar fields numbered 1 to 9 and no lists; fields 1 and
  /// 4 are 64-bit and the rest are 32-bit.
  /// </summary>
  public sealed class ChallengerFortressPlayerData : pb::IMessage<ChallengerFortressPlayerData> {
    private pb::UnknownFieldSet _unknownFields;
    public const int PlayerIDFieldNumber = 1;
    /// <summary>
    /// The 64-bit fields are compared against 0UL and written with the UInt64 varint methods, whose
    /// encoding can take up to 10 bytes instead of 5.
    /// </summary>
    private ulong playerID_;
    public const int RankFieldNumber = 2;
    private uint rank_;
    public const int ReliveTimesFieldNumber = 3;
    private uint reliveTimes_;
    public const int OffLineTimeFieldNumber = 4;
    private ulong offLineTime_;
    public const int ReConnectTimesFieldNumber = 5;
    private uint reConnectTimes_;
    public const int SelectBornItemFieldNumber = 6;
    private uint selectBornItem_;
    public const int TeamIdFieldNumber = 7;
    private uint teamId_;
    public const int PointsFieldNumber = 8;
    private uint points_;
    public const int LifeCountFieldNumber = 9;
    private uint lifeCount_;
    private static readonly pb::MessageParser<ChallengerFortressPlayerData> _parser = new pb::MessageParser<ChallengerFortressPlayerData>(() => new ChallengerFortressPlayerData());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ChallengerFortressPlayerData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Sits at the position right after the team message in the same descriptor list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[541]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChallengerFortressPlayerData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChallengerFortressPlayerData(ChallengerFortressPlayerData other) : this() {
      // Every field here is a value type, so only the unknown fields need cloning to make the copy
      // independent.
      playerID_ = other.playerID_;
      rank_ = other.rank_;
      reliveTimes_ = other.reliveTimes_;
      offLineTime_ = other.offLineTime_;
      reConnectTimes_ = other.reConnectTimes_;
      selectBornItem_ = other.selectBornItem_;
      teamId_ = other.teamId_;
      points_ = other.points_;
      lifeCount_ = other.lifeCount_;
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChallengerFortressPlayerData Clone() {
      return new ChallengerFortressPlayerData(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong PlayerID {
      get { return playerID_; }
      set {
        playerID_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Rank {
      get { return rank_; }
      set {
        rank_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ReliveTimes {
      get { return reliveTimes_; }
      set {
        reliveTimes_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong OffLineTime {
      get { return offLineTime_; }
      set {
        offLineTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ReConnectTimes {
      get { return reConnectTimes_; }
      set {
        reConnectTimes_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint SelectBornItem {
      get { return selectBornItem_; }
      set {
        selectBornItem_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint TeamId {
      get { return teamId_; }
      set {
        teamId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Points {
      get { return points_; }
      set {
        points_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint LifeCount {
      get { return lifeCount_; }
      set {
        lifeCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ChallengerFortressPlayerData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ChallengerFortressPlayerData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PlayerID != other.PlayerID) return false;
      if (Rank != other.Rank) return false;
      if (ReliveTimes != other.ReliveTimes) return false;
      if (OffLineTime != other.OffLineTime) return false;
      if (ReConnectTimes != other.ReConnectTimes) return false;
      if (SelectBornItem != other.SelectBornItem) return false;
      if (TeamId != other.TeamId) return false;
      if (Points != other.Points) return false;
      if (LifeCount != other.LifeCount) return false;
      // With no repeated fields, equality comes down to the nine scalars plus the unknown-field
      // sets.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // ulong.GetHashCode folds each 64-bit value into an int before the XOR, so different ids can
      // share a hash; Equals still tells them apart.
      if (PlayerID != 0UL) hash ^= PlayerID.GetHashCode();
      if (Rank != 0) hash ^= Rank.GetHashCode();
      if (ReliveTimes != 0) hash ^= ReliveTimes.GetHashCode();
      if (OffLineTime != 0UL) hash ^= OffLineTime.GetHashCode();
      if (ReConnectTimes != 0) hash ^= ReConnectTimes.GetHashCode();
      if (SelectBornItem != 0) hash ^= SelectBornItem.GetHashCode();
      if (TeamId != 0) hash ^= TeamId.GetHashCode();
      if (Points != 0) hash ^= Points.GetHashCode();
      if (LifeCount != 0) hash ^= LifeCount.GetHashCode();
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
      // The tags run 8, 16, and so on up to 72, which is the field number times 8 with wire type
      // 0, for fields 1 to 9.
      if (PlayerID != 0UL) {
        output.WriteRawTag(8);
        output.WriteUInt64(PlayerID);
      }
      if (Rank != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Rank);
      }
      if (ReliveTimes != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(ReliveTimes);
      }
      if (OffLineTime != 0UL) {
        // The 64-bit field is still a plain varint, so small values stay short: 1 takes one byte,
        // while a value at or above 2^63 takes ten.
        output.WriteRawTag(32);
        output.WriteUInt64(OffLineTime);
      }
      if (ReConnectTimes != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(ReConnectTimes);
      }
      if (SelectBornItem != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(SelectBornItem);
      }
      if (TeamId != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(TeamId);
      }
      if (Points != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(Points);
      }
      if (LifeCount != 0) {
        output.WriteRawTag(72);
        output.WriteUInt32(LifeCount);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (PlayerID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(PlayerID);
      }
      if (Rank != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Rank);
      }
      if (ReliveTimes != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ReliveTimes);
      }
      if (OffLineTime != 0UL) {
        // For a ulong, ComputeUInt64Size returns 1 to 10, so this field adds between 2 and 11
        // bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(OffLineTime);
      }
      if (ReConnectTimes != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ReConnectTimes);
      }
      if (SelectBornItem != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SelectBornItem);
      }
      if (TeamId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TeamId);
      }
      if (Points != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Points);
      }
      if (LifeCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(LifeCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ChallengerFortressPlayerData other) {
      if (other == null) {
        return;
      }
      // As in the team merge, zeros in other never overwrite, so a merge cannot clear a field here
      // either.
      if (other.PlayerID != 0UL) {
        PlayerID = other.PlayerID;
      }
      if (other.Rank != 0) {
        Rank = other.Rank;
      }
      if (other.ReliveTimes != 0) {
        ReliveTimes = other.ReliveTimes;
      }
      if (other.OffLineTime != 0UL) {
        OffLineTime = other.OffLineTime;
      }
      if (other.ReConnectTimes != 0) {
        ReConnectTimes = other.ReConnectTimes;
      }
      if (other.SelectBornItem != 0) {
        SelectBornItem = other.SelectBornItem;
      }
      if (other.TeamId != 0) {
        TeamId = other.TeamId;
      }
      if (other.Points != 0) {
        Points = other.Points;
      }
      if (other.LifeCount != 0) {
        LifeCount = other.LifeCount;
      }
      // With no list to append, only the unknown fields are combined after the scalars.
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Same loop as the team reader: tags 8 to 72 each map to one field, and anything else, such
      // as a field number above 9, goes to _unknownFields.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            PlayerID = input.ReadUInt64();
            break;
          }
          case 16: {
            Rank = input.ReadUInt32();
            break;
          }
          case 24: {
            ReliveTimes = input.ReadUInt32();
            break;
          }
          case 32: {
            OffLineTime = input.ReadUInt64();
            break;
          }
          case 40: {
            ReConnectTimes = input.ReadUInt32();
            break;
          }
          case 48: {
            SelectBornItem = input.ReadUInt32();
            break;
          }
          case 56: {
            TeamId = input.ReadUInt32();
            break;
          }
          case 64: {
            Points = input.ReadUInt32();
            break;
          }
          case 72: {
            LifeCount = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }
}
