/*
 * Holds a Pwd string, an optional NewTeamInfo submessage and a uint Result, and converts them to
 * and from the protobuf binary format. WriteTo and CalculateSize visit the fields in the same
 * ascending order and skip any field at its default, so an empty Pwd or a Result of 0 is not
 * written and reads back as if unset. Parser creates an empty instance and fills it with
 * MergeFrom(CodedInputStream); tags that method does not handle go into _unknownFields and are
 * written again after the known fields.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace NetCmd {
  // Auto Gen
  public sealed class NewTeamChangeTeam : pb::IMessage<NewTeamChangeTeam> {
    private static readonly pb::MessageParser<NewTeamChangeTeam> _parser = new pb::MessageParser<NewTeamChangeTeam>(() => new NewTeamChangeTeam());
    /// <summary>
    /// Null until an unhandled tag is read; it is part of equality, hashing, sizing and output, so
    /// such data survives a read and rewrite.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<NewTeamChangeTeam> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[94]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamChangeTeam() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamChangeTeam(NewTeamChangeTeam other) : this() {
      // Deep copy: the submessage is cloned so changes to the copy do not reach the source, while
      // the immutable string can be shared.
      pwd_ = other.pwd_;
      teamInfo_ = other.teamInfo_ != null ? other.teamInfo_.Clone() : null;
      result_ = other.result_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamChangeTeam Clone() {
      return new NewTeamChangeTeam(this);
    }

    /// <summary>Field number for the "Pwd" field.</summary>
    public const int PwdFieldNumber = 1;
    private string pwd_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string Pwd {
      get { return pwd_; }
      set {
        // CheckNotNull throws on null, which keeps the Pwd.Length tests in the other methods from
        // failing.
        pwd_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "TeamInfo" field.</summary>
    public const int TeamInfoFieldNumber = 2;
    private global::NetCmd.NewTeamInfo teamInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.NewTeamInfo TeamInfo {
      get { return teamInfo_; }
      set {
        // Null is accepted here and clears the submessage, which is then left out of output and
        // hashing.
        teamInfo_ = value;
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
      return Equals(other as NewTeamChangeTeam);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(NewTeamChangeTeam other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Pwd != other.Pwd) return false;
      // object.Equals treats two nulls as equal and otherwise defers to the submessage's Equals.
      if (!object.Equals(TeamInfo, other.TeamInfo)) return false;
      if (Result != other.Result) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Pwd.Length != 0) hash ^= Pwd.GetHashCode();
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
      if (Pwd.Length != 0) {
        // Tag 10 is field 1 shifted left by 3 with wire type 2 (length-delimited); 18 is field 2
        // the same way, and 24 is field 3 with wire type 0 (varint).
        output.WriteRawTag(10);
        output.WriteString(Pwd);
      }
      if (teamInfo_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(TeamInfo);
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
      if (Pwd.Length != 0) {
        // Every tag here fits in one byte, hence the 1 +. Example: Pwd "abc" adds 1 + (1 length
        // byte + 3) = 5, and Result 300 adds 1 + 2 varint bytes = 3; these sums must match what
        // WriteTo emits.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Pwd);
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
    public void MergeFrom(NewTeamChangeTeam other) {
      if (other == null) {
        return;
      }
      // Scalars overwrite only when other holds a non-default value, so merging in a Result of 0
      // leaves this Result unchanged.
      if (other.Pwd.Length != 0) {
        Pwd = other.Pwd;
      }
      if (other.teamInfo_ != null) {
        // The submessage is merged into the existing one, which is created first if missing,
        // rather than replaced.
        if (teamInfo_ == null) {
          teamInfo_ = new global::NetCmd.NewTeamInfo();
        }
        TeamInfo.MergeFrom(other.TeamInfo);
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unhandled tags are kept rather than dropped, including a known field number that
            // arrives with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            Pwd = input.ReadString();
            break;
          }
          case 18: {
            // A repeated tag 18 merges into the submessage already read instead of replacing it.
            if (teamInfo_ == null) {
              teamInfo_ = new global::NetCmd.NewTeamInfo();
            }
            input.ReadMessage(teamInfo_);
            break;
          }
          case 24: {
            // A later tag 24 overwrites an earlier one, so the last value wins.
            Result = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }
}
