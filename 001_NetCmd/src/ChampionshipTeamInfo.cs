/*
 * Describes one team in a battle as a protobuf message: a uint Id, a Name string, a uint Score, an
 * ordered list of ChampionshipPlayerInfo players and a uint SupportTimes count. Each battle holds
 * two of these, as TeamA and TeamB. Default values (0 for the numbers and the empty string for
 * Name) mean unset: they are not written, not hashed and not taken over by MergeFrom(other).
 * Decoding maps tags 8, 18, 24, 34 and 40 to fields 1 to 5, and WriteTo emits them in that order,
 * with CalculateSize matching it exactly. Any other tag is kept in _unknownFields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ChampionshipTeamInfo : pb::IMessage<ChampionshipTeamInfo> {
    private static readonly pb::MessageParser<ChampionshipTeamInfo> _parser = new pb::MessageParser<ChampionshipTeamInfo>(() => new ChampionshipTeamInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChampionshipTeamInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this type's descriptor by its fixed position in NetcmdSunReflection's message list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[581]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipTeamInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipTeamInfo(ChampionshipTeamInfo other) : this() {
      id_ = other.id_;
      // Strings are immutable, so sharing the Name reference is enough; the player list is cloned
      // along with each player in it.
      name_ = other.name_;
      score_ = other.score_;
      playerList_ = other.playerList_.Clone();
      supportTimes_ = other.supportTimes_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipTeamInfo Clone() {
      return new ChampionshipTeamInfo(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private uint id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 2;
    /// <summary>
    /// Starts as the empty string rather than null, so the Name.Length checks below never run into
    /// null.
    /// </summary>
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Name {
      get { return name_; }
      set {
        // A null value is rejected with ArgumentNullException, so assign the empty string to clear
        // the name.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "score" field.</summary>
    public const int ScoreFieldNumber = 3;
    private uint score_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Score {
      get { return score_; }
      set {
        score_ = value;
      }
    }

    /// <summary>Field number for the "playerList" field.</summary>
    public const int PlayerListFieldNumber = 4;
    private static readonly pb::FieldCodec<global::NetCmd.ChampionshipPlayerInfo> _repeated_playerList_codec
        = pb::FieldCodec.ForMessage(34, global::NetCmd.ChampionshipPlayerInfo.Parser);
    private readonly pbc::RepeatedField<global::NetCmd.ChampionshipPlayerInfo> playerList_ = new pbc::RepeatedField<global::NetCmd.ChampionshipPlayerInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::NetCmd.ChampionshipPlayerInfo> PlayerList {
      get { return playerList_; }
    }

    /// <summary>Field number for the "supportTimes" field.</summary>
    public const int SupportTimesFieldNumber = 5;
    private uint supportTimes_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint SupportTimes {
      get { return supportTimes_; }
      set {
        supportTimes_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ChampionshipTeamInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChampionshipTeamInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      // C# string equality is ordinal, so names that differ only in case are unequal.
      if (Name != other.Name) return false;
      if (Score != other.Score) return false;
      if(!playerList_.Equals(other.playerList_)) return false;
      if (SupportTimes != other.SupportTimes) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Id != 0) hash ^= Id.GetHashCode();
      // An empty name is left out of the hash, in the same way it is left off the wire.
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Score != 0) hash ^= Score.GetHashCode();
      hash ^= playerList_.GetHashCode();
      if (SupportTimes != 0) hash ^= SupportTimes.GetHashCode();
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
      if (Id != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Id);
      }
      if (Name.Length != 0) {
        // Tag 18 is field 2 as a length-delimited string; WriteString writes the UTF-8 byte count
        // before the bytes.
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (Score != 0) {
        // Tag 24 is field 3 as a varint.
        output.WriteRawTag(24);
        output.WriteUInt32(Score);
      }
      // Players are written between Score and SupportTimes to keep field-number order on the wire.
      playerList_.WriteTo(output, _repeated_playerList_codec);
      if (SupportTimes != 0) {
        // Tag 40 is field 5 as a varint.
        output.WriteRawTag(40);
        output.WriteUInt32(SupportTimes);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Id != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Id);
      }
      if (Name.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes; for Name = "abc" that
        // is 1 + 3, so with the tag this adds 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Score != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Score);
      }
      size += playerList_.CalculateSize(_repeated_playerList_codec);
      if (SupportTimes != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SupportTimes);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ChampionshipTeamInfo other) {
      if (other == null) {
        return;
      }
      if (other.Id != 0) {
        Id = other.Id;
      }
      // An empty name in other leaves this team's name unchanged, so merging can't blank it.
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Score != 0) {
        Score = other.Score;
      }
      // Players from other are appended after the existing ones, without matching them by any key.
      playerList_.Add(other.playerList_);
      if (other.SupportTimes != 0) {
        SupportTimes = other.SupportTimes;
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
            Id = input.ReadUInt32();
            break;
          }
          case 18: {
            // Assigning through the Name property keeps the non-null rule, and the last name read
            // wins.
            Name = input.ReadString();
            break;
          }
          case 24: {
            Score = input.ReadUInt32();
            break;
          }
          case 34: {
            // Each tag 34 record is one player, appended in the order read.
            playerList_.AddEntriesFrom(input, _repeated_playerList_codec);
            break;
          }
          case 40: {
            // An explicit 0 on the wire sets SupportTimes to 0, unlike MergeFrom(other).
            SupportTimes = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
