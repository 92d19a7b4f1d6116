/*
 * Wraps an optional NewTeamInfo and a uint Result as a two-field protobuf message. Encoding writes
 * TeamInfo under field 1 and a non-zero Result under field 2, then any unknown fields.
 * MergeFrom(CodedInputStream) reverses this when decoding, so an object with nothing set and no
 * unknown fields encodes to zero bytes.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace NetCmd {
  // Auto Gen
  public sealed class NewTeamLeave : pb::IMessage<NewTeamLeave> {
    /// <summary>
    /// Static parser; each parse gets a new empty message from the factory.
    /// </summary>
    private static readonly pb::MessageParser<NewTeamLeave> _parser = new pb::MessageParser<NewTeamLeave>(() => new NewTeamLeave());
    /// <summary>
    /// Holds tags the switch below does not handle, so that WriteTo emits them again.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<NewTeamLeave> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Entry 93 of NetcmdSunReflection's message list, used by reflection and by ToString.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[93]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamLeave() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamLeave(NewTeamLeave other) : this() {
      // Cloning the submessage keeps the copy independent of the original; Result is a plain
      // value.
      teamInfo_ = other.teamInfo_ != null ? other.teamInfo_.Clone() : null;
      result_ = other.result_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamLeave Clone() {
      return new NewTeamLeave(this);
    }

    /// <summary>Field number for the "TeamInfo" field.</summary>
    public const int TeamInfoFieldNumber = 1;
    private global::NetCmd.NewTeamInfo teamInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.NewTeamInfo TeamInfo {
      get { return teamInfo_; }
      set {
        // Null is allowed and means no team info will be written.
        teamInfo_ = value;
      }
    }

    /// <summary>Field number for the "Result" field.</summary>
    public const int ResultFieldNumber = 2;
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
      return Equals(other as NewTeamLeave);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(NewTeamLeave other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Equal only when TeamInfo compares equal (both null counts as equal), Result matches and
      // the unknown fields match.
      if (!object.Equals(TeamInfo, other.TeamInfo)) return false;
      if (Result != other.Result) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // The hash starts at 1 and XORs in each non-default field and any unknown fields.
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
      if (teamInfo_ != null) {
        // Tag 10 is field 1, length-delimited; tag 16 is (2 << 3) | 0, field 2 as a varint.
        output.WriteRawTag(10);
        output.WriteMessage(TeamInfo);
      }
      if (Result != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Result);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (teamInfo_ != null) {
        // Example: Result 70000 needs a 3-byte varint, so it adds 1 + 3 = 4 bytes.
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
    public void MergeFrom(NewTeamLeave other) {
      if (other == null) {
        return;
      }
      // An existing TeamInfo is merged into, not overwritten; a missing one is created first.
      if (other.teamInfo_ != null) {
        if (teamInfo_ == null) {
          teamInfo_ = new global::NetCmd.NewTeamInfo();
        }
        TeamInfo.MergeFrom(other.TeamInfo);
      }
      // A zero Result in other is treated as unset and does not overwrite ours.
      if (other.Result != 0) {
        Result = other.Result;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until ReadTag yields 0, at the end of the input or of the enclosing length limit.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags other than 10 and 16 are preserved, including field 1 or 2 with an unexpected
            // wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Several tag-10 entries are merged into one NewTeamInfo.
            if (teamInfo_ == null) {
              teamInfo_ = new global::NetCmd.NewTeamInfo();
            }
            input.ReadMessage(teamInfo_);
            break;
          }
          case 16: {
            // The last tag 16 wins.
            Result = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }
}
