/*
 * Carries an optional NewTeamInfo submessage and two uint values, Agree and Result, as a protobuf
 * message. Values come in through the setters or MergeFrom and go out through WriteTo.
 * CalculateSize gives the byte count WriteTo will produce, and both walk fields 1 to 3 in order,
 * then the unknown fields. A zero Agree or Result is left off the wire, so the receiving side
 * cannot tell 0 from a field that was never set.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace NetCmd {
  // Auto Gen
  public sealed class NewTeamInviteAck : pb::IMessage<NewTeamInviteAck> {
    private static readonly pb::MessageParser<NewTeamInviteAck> _parser = new pb::MessageParser<NewTeamInviteAck>(() => new NewTeamInviteAck());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<NewTeamInviteAck> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Entry 92 of NetcmdSunReflection's message list describes this type for reflection and for
      // the JSON output of ToString.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[92]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamInviteAck() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamInviteAck(NewTeamInviteAck other) : this() {
      // The copy gets its own clone of the submessage; the two uints are values and copy directly.
      teamInfo_ = other.teamInfo_ != null ? other.teamInfo_.Clone() : null;
      agree_ = other.agree_;
      result_ = other.result_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamInviteAck Clone() {
      return new NewTeamInviteAck(this);
    }

    /// <summary>Field number for the "TeamInfo" field.</summary>
    public const int TeamInfoFieldNumber = 1;
    private global::NetCmd.NewTeamInfo teamInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.NewTeamInfo TeamInfo {
      get { return teamInfo_; }
      set {
        // No null check: assigning null drops the submessage from the encoded output.
        teamInfo_ = value;
      }
    }

    /// <summary>Field number for the "Agree" field.</summary>
    public const int AgreeFieldNumber = 2;
    private uint agree_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Agree {
      get { return agree_; }
      set {
        agree_ = value;
      }
    }

    /// <summary>Field number for the "Result" field.</summary>
    public const int ResultFieldNumber = 3;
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
      return Equals(other as NewTeamInviteAck);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(NewTeamInviteAck other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares every field by value, unknown ones included.
      if (!object.Equals(TeamInfo, other.TeamInfo)) return false;
      if (Agree != other.Agree) return false;
      if (Result != other.Result) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Fields at their default add nothing, so a message with no fields set hashes to 1 unless
      // unknown fields are present.
      if (teamInfo_ != null) hash ^= TeamInfo.GetHashCode();
      if (Agree != 0) hash ^= Agree.GetHashCode();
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
        // 10 is field 1, length-delimited; 16 is (2 << 3) | 0, field 2 as a varint; 24 is field 3
        // as a varint.
        output.WriteRawTag(10);
        output.WriteMessage(TeamInfo);
      }
      if (Agree != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Agree);
      }
      if (Result != 0) {
        output.WriteRawTag(24);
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
        // ComputeMessageSize counts the length prefix plus the submessage's bytes. Example: with
        // no submessage, Agree 1 and Result 200 add 1 + 1 and 1 + 2, a total of 5.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TeamInfo);
      }
      if (Agree != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Agree);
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
    public void MergeFrom(NewTeamInviteAck other) {
      if (other == null) {
        return;
      }
      // A present submessage in other is folded into this one field by field; an absent one leaves
      // ours untouched.
      if (other.teamInfo_ != null) {
        if (teamInfo_ == null) {
          teamInfo_ = new global::NetCmd.NewTeamInfo();
        }
        TeamInfo.MergeFrom(other.TeamInfo);
      }
      // Agree and Result are copied only when non-zero, so a 0 in other cannot clear a value here.
      if (other.Agree != 0) {
        Agree = other.Agree;
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop runs until ReadTag reports 0, meaning the input or its current limit is
      // exhausted.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag other than 10, 16 or 24 is stored with its data in _unknownFields instead of
            // being discarded.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // The submessage is created lazily so that several tag-10 chunks merge into one
            // object.
            if (teamInfo_ == null) {
              teamInfo_ = new global::NetCmd.NewTeamInfo();
            }
            input.ReadMessage(teamInfo_);
            break;
          }
          case 16: {
            Agree = input.ReadUInt32();
            break;
          }
          case 24: {
            Result = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }
}
