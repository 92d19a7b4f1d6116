/*
 * Holds one battle between two teams as a protobuf message: a uint Index, two nested
 * ChampionshipTeamInfo messages (TeamA and TeamB) and a uint WinTeamId. It converts the battle to
 * and from the protobuf wire format. Decoding goes through Parser or MergeFrom(CodedInputStream),
 * which dispatches on each wire tag. Encoding uses CalculateSize and WriteTo, which must skip and
 * emit the same fields in the same order. A zero scalar or a null team counts as absent, so it is
 * not written, not hashed and not taken over by MergeFrom(other). Unrecognised fields are kept in
 * _unknownFields so they survive a read and write round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ChampionshipBattleInfo : pb::IMessage<ChampionshipBattleInfo> {
    /// <summary>
    /// One parser is shared by every decode through Parser; its factory gives each parse a fresh
    /// empty message to merge into.
    /// </summary>
    private static readonly pb::MessageParser<ChampionshipBattleInfo> _parser = new pb::MessageParser<ChampionshipBattleInfo>(() => new ChampionshipBattleInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChampionshipBattleInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this type's descriptor by its fixed position in the message list of
      // NetcmdSunReflection's file descriptor.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[582]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipBattleInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipBattleInfo(ChampionshipBattleInfo other) : this() {
      index_ = other.index_;
      // The copy gets cloned team messages rather than shared ones, so editing the copy's TeamA
      // leaves the original alone; a null team stays null.
      teamA_ = other.teamA_ != null ? other.teamA_.Clone() : null;
      teamB_ = other.teamB_ != null ? other.teamB_.Clone() : null;
      winTeamId_ = other.winTeamId_;
      // Unknown fields are cloned as well, so the copy writes them back out just as the original
      // would.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipBattleInfo Clone() {
      return new ChampionshipBattleInfo(this);
    }

    /// <summary>Field number for the "index" field.</summary>
    public const int IndexFieldNumber = 1;
    private uint index_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Index {
      get { return index_; }
      set {
        index_ = value;
      }
    }

    /// <summary>Field number for the "teamA" field.</summary>
    public const int TeamAFieldNumber = 2;
    /// <summary>
    /// Null means the field is absent, and the getter never fills it in, so callers must check
    /// TeamA and TeamB for null before use.
    /// </summary>
    private global::NetCmd.ChampionshipTeamInfo teamA_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.ChampionshipTeamInfo TeamA {
      get { return teamA_; }
      set {
        teamA_ = value;
      }
    }

    /// <summary>Field number for the "teamB" field.</summary>
    public const int TeamBFieldNumber = 3;
    private global::NetCmd.ChampionshipTeamInfo teamB_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.ChampionshipTeamInfo TeamB {
      get { return teamB_; }
      set {
        teamB_ = value;
      }
    }

    /// <summary>Field number for the "winTeamId" field.</summary>
    public const int WinTeamIdFieldNumber = 4;
    private uint winTeamId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint WinTeamId {
      get { return winTeamId_; }
      set {
        winTeamId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ChampionshipBattleInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChampionshipBattleInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Index != other.Index) return false;
      // object.Equals treats two nulls as equal and null against non-null as unequal; otherwise it
      // hands off to ChampionshipTeamInfo.Equals for a field-by-field compare.
      if (!object.Equals(TeamA, other.TeamA)) return false;
      if (!object.Equals(TeamB, other.TeamB)) return false;
      if (WinTeamId != other.WinTeamId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Fields at their default are left out of the XOR, in the same way they are skipped on the
      // wire, so two messages that Equals accepts hash alike.
      int hash = 1;
      if (Index != 0) hash ^= Index.GetHashCode();
      if (teamA_ != null) hash ^= TeamA.GetHashCode();
      if (teamB_ != null) hash ^= TeamB.GetHashCode();
      if (WinTeamId != 0) hash ^= WinTeamId.GetHashCode();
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
      if (Index != 0) {
        // Each tag byte is (field number << 3) | wire type: 8 is field 1 as a varint, 18 and 26
        // are fields 2 and 3 length-delimited, and 32 is field 4 as a varint.
        output.WriteRawTag(8);
        output.WriteUInt32(Index);
      }
      if (teamA_ != null) {
        output.WriteRawTag(18);
        // WriteMessage puts the team's size in front of its bytes as a length prefix, so the
        // team's CalculateSize has to agree with its WriteTo.
        output.WriteMessage(TeamA);
      }
      if (teamB_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(TeamB);
      }
      if (WinTeamId != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(WinTeamId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Index != 0) {
        // Adds one tag byte plus the varint length of the value; for example, Index = 300 takes 2
        // varint bytes, so this adds 3. The total must match exactly what WriteTo emits.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Index);
      }
      if (teamA_ != null) {
        // ComputeMessageSize counts the length prefix as well as the nested team's own size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TeamA);
      }
      if (teamB_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TeamB);
      }
      if (WinTeamId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(WinTeamId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ChampionshipBattleInfo other) {
      if (other == null) {
        return;
      }
      // A zero Index in other can't be told apart from unset, so merging never resets this Index
      // to 0; only a nonzero value overwrites it.
      if (other.Index != 0) {
        Index = other.Index;
      }
      if (other.teamA_ != null) {
        // An empty team is created first so that other's team is merged into it field by field
        // rather than replacing it.
        if (teamA_ == null) {
          teamA_ = new global::NetCmd.ChampionshipTeamInfo();
        }
        TeamA.MergeFrom(other.TeamA);
      }
      if (other.teamB_ != null) {
        if (teamB_ == null) {
          teamB_ = new global::NetCmd.ChampionshipTeamInfo();
        }
        TeamB.MergeFrom(other.TeamB);
      }
      if (other.WinTeamId != 0) {
        WinTeamId = other.WinTeamId;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 once the input, or the current nested-message limit, is used up, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not matched below, including a known field number sent with a different wire
            // type, is kept as an unknown field rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // For a scalar, the last value on the wire wins, and an explicit 0 here does set Index
            // to 0, unlike MergeFrom(other).
            Index = input.ReadUInt32();
            break;
          }
          case 18: {
            if (teamA_ == null) {
              teamA_ = new global::NetCmd.ChampionshipTeamInfo();
            }
            // ReadMessage merges into the existing team, so if field 2 appears twice, both
            // occurrences are combined.
            input.ReadMessage(teamA_);
            break;
          }
          case 26: {
            if (teamB_ == null) {
              teamB_ = new global::NetCmd.ChampionshipTeamInfo();
            }
            input.ReadMessage(teamB_);
            break;
          }
          case 32: {
            WinTeamId = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
