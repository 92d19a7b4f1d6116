/*
 * Describes two NewTeamMemberInfo entries, BeInvitePlayer and InvitePlayer, plus a NewTeamInfo and
 * a uint Result, encoded as protobuf fields 1 to 4. The two member entries share a type and differ
 * only by field number, so their tags in WriteTo, CalculateSize and the read switch are what keep
 * one from being read as the other. Each submessage is optional: null means absent and is skipped
 * on output, and reading or merging creates it on demand. Unknown tags are carried along in
 * _unknownFields.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace NetCmd {
  // Auto Gen
  public sealed class NewTeamInviteReq : pb::IMessage<NewTeamInviteReq> {
    /// <summary>
    /// A single parser serves all parses, each starting from a new message made by the lambda.
    /// </summary>
    private static readonly pb::MessageParser<NewTeamInviteReq> _parser = new pb::MessageParser<NewTeamInviteReq>(() => new NewTeamInviteReq());
    /// <summary>
    /// Stays null until MergeFrom meets an unhandled tag or another message's unknown fields are
    /// merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<NewTeamInviteReq> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Reads entry 91 from NetcmdSunReflection's message list; the JSON output of ToString
      // depends on it.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[91]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamInviteReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamInviteReq(NewTeamInviteReq other) : this() {
      // Each of the three submessages is cloned on its own, so a null in the source stays null and
      // a present one is not shared.
      beInvitePlayer_ = other.beInvitePlayer_ != null ? other.beInvitePlayer_.Clone() : null;
      invitePlayer_ = other.invitePlayer_ != null ? other.invitePlayer_.Clone() : null;
      teamInfo_ = other.teamInfo_ != null ? other.teamInfo_.Clone() : null;
      result_ = other.result_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamInviteReq Clone() {
      return new NewTeamInviteReq(this);
    }

    /// <summary>Field number for the "BeInvitePlayer" field.</summary>
    public const int BeInvitePlayerFieldNumber = 1;
    private global::NetCmd.NewTeamMemberInfo beInvitePlayer_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.NewTeamMemberInfo BeInvitePlayer {
      get { return beInvitePlayer_; }
      set {
        // The submessage setters accept null, which removes that field from output, hashing and
        // merging.
        beInvitePlayer_ = value;
      }
    }

    /// <summary>Field number for the "InvitePlayer" field.</summary>
    public const int InvitePlayerFieldNumber = 2;
    private global::NetCmd.NewTeamMemberInfo invitePlayer_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.NewTeamMemberInfo InvitePlayer {
      get { return invitePlayer_; }
      set {
        invitePlayer_ = value;
      }
    }

    /// <summary>Field number for the "TeamInfo" field.</summary>
    public const int TeamInfoFieldNumber = 3;
    private global::NetCmd.NewTeamInfo teamInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.NewTeamInfo TeamInfo {
      get { return teamInfo_; }
      set {
        teamInfo_ = value;
      }
    }

    /// <summary>Field number for the "Result" field.</summary>
    public const int ResultFieldNumber = 4;
    private uint result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as NewTeamInviteReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(NewTeamInviteReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Any differing field, the unknown ones included, makes the messages unequal; the order of
      // the checks does not change the result.
      if (!object.Equals(BeInvitePlayer, other.BeInvitePlayer)) return false;
      if (!object.Equals(InvitePlayer, other.InvitePlayer)) return false;
      if (!object.Equals(TeamInfo, other.TeamInfo)) return false;
      if (Result != other.Result) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // The hash mixes in only present or non-zero fields, XORed onto a starting value of 1.
      if (beInvitePlayer_ != null) hash ^= BeInvitePlayer.GetHashCode();
      if (invitePlayer_ != null) hash ^= InvitePlayer.GetHashCode();
      if (teamInfo_ != null) hash ^= TeamInfo.GetHashCode();
      if (Result != 0) hash ^= Result.GetHashCode();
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
      if (beInvitePlayer_ != null) {
        // Tags by field: 10, 18 and 26 are fields 1 to 3 as length-delimited (wire type 2); 32 is
        // field 4, (4 << 3) | 0, a varint.
        output.WriteRawTag(10);
        output.WriteMessage(BeInvitePlayer);
      }
      if (invitePlayer_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(InvitePlayer);
      }
      if (teamInfo_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(TeamInfo);
      }
      if (Result != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(Result);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (beInvitePlayer_ != null) {
        // Each present submessage costs one tag byte plus its length prefix and body. Example: a
        // message with only Result set to 5 gives 1 tag byte + 1 varint byte = 2.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BeInvitePlayer);
      }
      if (invitePlayer_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(InvitePlayer);
      }
      if (teamInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TeamInfo);
      }
      if (Result != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Result);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(NewTeamInviteReq other) {
      if (other == null) {
        return;
      }
      // Submessages present in other are merged into ours, which is created first if missing; ones
      // absent in other leave ours as they are.
      if (other.beInvitePlayer_ != null) {
        if (beInvitePlayer_ == null) {
          beInvitePlayer_ = new global::NetCmd.NewTeamMemberInfo();
        }
        BeInvitePlayer.MergeFrom(other.BeInvitePlayer);
      }
      if (other.invitePlayer_ != null) {
        if (invitePlayer_ == null) {
          invitePlayer_ = new global::NetCmd.NewTeamMemberInfo();
        }
        InvitePlayer.MergeFrom(other.InvitePlayer);
      }
      if (other.teamInfo_ != null) {
        if (teamInfo_ == null) {
          teamInfo_ = new global::NetCmd.NewTeamInfo();
        }
        TeamInfo.MergeFrom(other.TeamInfo);
      }
      // Result is taken from other only when non-zero.
      if (other.Result != 0) {
        Result = other.Result;
      }
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Ends when ReadTag returns 0 at the end of the input or of the current limit.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unhandled tags are saved with their data; a known field number sent with another
            // wire type lands here too.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Tag 10 fills BeInvitePlayer and tag 18 fills InvitePlayer; swapping these cases
            // would swap the two players on read.
            if (beInvitePlayer_ == null) {
              beInvitePlayer_ = new global::NetCmd.NewTeamMemberInfo();
            }
            input.ReadMessage(beInvitePlayer_);
            break;
          }
          case 18: {
            if (invitePlayer_ == null) {
              invitePlayer_ = new global::NetCmd.NewTeamMemberInfo();
            }
            input.ReadMessage(invitePlayer_);
            break;
          }
          case 26: {
            // Repeated tag 26 data merges into the same NewTeamInfo rather than starting a new
            // one.
            if (teamInfo_ == null) {
              teamInfo_ = new global::NetCmd.NewTeamInfo();
            }
            input.ReadMessage(teamInfo_);
            break;
          }
          case 32: {
            // The last tag 32 read decides Result.
            Result = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }
}
