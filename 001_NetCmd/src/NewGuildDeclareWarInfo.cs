/*
 * Holds one record of seventeen scalar fields and converts it to and from the protobuf binary wire
 * format. The fields are an index, Def- and Ack-prefixed name, mastername, flag, flagc, lv and
 * power values, a Fund amount, and the signed State, Time and Delaytime. Parsing runs through
 * Parser into MergeFrom(CodedInputStream), which routes each tag to a property setter. Serializing
 * runs through CalculateSize and WriteTo, which must agree field by field. Zero and empty-string
 * fields count as absent: they are not written, hashed or merged. Tags the parser does not
 * recognize are kept in _unknownFields and written back out.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// 公会宣战信息
  /// </summary>
  public sealed partial class NewGuildDeclareWarInfo : pb::IMessage<NewGuildDeclareWarInfo> {
    /// <summary>
    /// Shared parser whose factory yields a fresh empty instance. ParseFrom fills that instance
    /// through MergeFrom(CodedInputStream), so every parsed message starts from all-default fields
    /// before any bytes are applied.
    /// </summary>
    private static readonly pb::MessageParser<NewGuildDeclareWarInfo> _parser = new pb::MessageParser<NewGuildDeclareWarInfo>(() => new NewGuildDeclareWarInfo());
    /// <summary>
    /// Raw bytes of fields whose tags MergeFrom does not recognize. It stays null until the first
    /// such field arrives, which is why Equals, GetHashCode, WriteTo and CalculateSize either test
    /// it for null or pass it to null-tolerant helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NewGuildDeclareWarInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's schema by its position in the shared file descriptor's message
      // list. The index must match that list, or reflection and JSON formatting would describe
      // this object with another message's fields.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[165]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfo(NewGuildDeclareWarInfo other) : this() {
      idx_ = other.idx_;
      defname_ = other.defname_;
      defmastername_ = other.defmastername_;
      defflag_ = other.defflag_;
      defflagc_ = other.defflagc_;
      deflv_ = other.deflv_;
      defpower_ = other.defpower_;
      ackname_ = other.ackname_;
      ackmastername_ = other.ackmastername_;
      ackflag_ = other.ackflag_;
      ackflagc_ = other.ackflagc_;
      fund_ = other.fund_;
      acklv_ = other.acklv_;
      ackpower_ = other.ackpower_;
      state_ = other.state_;
      time_ = other.time_;
      delaytime_ = other.delaytime_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfo Clone() {
      // Delegates to the copy constructor, so the result is independent of this instance apart
      // from the shared immutable strings.
      return new NewGuildDeclareWarInfo(this);
    }

    /// <summary>Field number for the "idx" field.</summary>
    public const int IdxFieldNumber = 1;
    private uint idx_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Idx {
      get { return idx_; }
      set {
        idx_ = value;
      }
    }

    /// <summary>Field number for the "defname" field.</summary>
    public const int DefnameFieldNumber = 2;
    private string defname_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Defname {
      get { return defname_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so the string fields are never null.
        // This is what lets the .Length checks in GetHashCode, WriteTo, CalculateSize and
        // MergeFrom run without null tests; assign "" to clear a name instead.
        defname_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "defmastername" field.</summary>
    public const int DefmasternameFieldNumber = 3;
    private string defmastername_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Defmastername {
      get { return defmastername_; }
      set {
        defmastername_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "defflag" field.</summary>
    public const int DefflagFieldNumber = 4;
    private uint defflag_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Defflag {
      get { return defflag_; }
      set {
        defflag_ = value;
      }
    }

    /// <summary>Field number for the "defflagc" field.</summary>
    public const int DefflagcFieldNumber = 5;
    private uint defflagc_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Defflagc {
      get { return defflagc_; }
      set {
        defflagc_ = value;
      }
    }

    /// <summary>Field number for the "deflv" field.</summary>
    public const int DeflvFieldNumber = 6;
    private uint deflv_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Deflv {
      get { return deflv_; }
      set {
        deflv_ = value;
      }
    }

    /// <summary>Field number for the "defpower" field.</summary>
    public const int DefpowerFieldNumber = 7;
    private uint defpower_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Defpower {
      get { return defpower_; }
      set {
        defpower_ = value;
      }
    }

    /// <summary>Field number for the "ackname" field.</summary>
    public const int AcknameFieldNumber = 8;
    private string ackname_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Ackname {
      get { return ackname_; }
      set {
        ackname_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ackmastername" field.</summary>
    public const int AckmasternameFieldNumber = 9;
    private string ackmastername_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Ackmastername {
      get { return ackmastername_; }
      set {
        ackmastername_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ackflag" field.</summary>
    public const int AckflagFieldNumber = 10;
    private uint ackflag_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Ackflag {
      get { return ackflag_; }
      set {
        ackflag_ = value;
      }
    }

    /// <summary>Field number for the "ackflagc" field.</summary>
    public const int AckflagcFieldNumber = 11;
    private uint ackflagc_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Ackflagc {
      get { return ackflagc_; }
      set {
        ackflagc_ = value;
      }
    }

    /// <summary>Field number for the "fund" field.</summary>
    public const int FundFieldNumber = 12;
    private uint fund_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Fund {
      get { return fund_; }
      set {
        fund_ = value;
      }
    }

    /// <summary>Field number for the "acklv" field.</summary>
    public const int AcklvFieldNumber = 13;
    private uint acklv_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Acklv {
      get { return acklv_; }
      set {
        acklv_ = value;
      }
    }

    /// <summary>Field number for the "ackpower" field.</summary>
    public const int AckpowerFieldNumber = 14;
    private uint ackpower_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Ackpower {
      get { return ackpower_; }
      set {
        ackpower_ = value;
      }
    }

    /// <summary>Field number for the "state" field.</summary>
    public const int StateFieldNumber = 15;
    /// <summary>
    /// State, Time and Delaytime are signed int32 values, unlike the uint fields above. A negative
    /// value is written by WriteInt32 as a ten-byte varint, and ComputeInt32Size counts it the same
    /// way.
    /// </summary>
    private int state_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int State {
      get { return state_; }
      set {
        state_ = value;
      }
    }

    /// <summary>Field number for the "time" field.</summary>
    public const int TimeFieldNumber = 16;
    private int time_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Time {
      get { return time_; }
      set {
        time_ = value;
      }
    }

    /// <summary>Field number for the "delaytime" field.</summary>
    public const int DelaytimeFieldNumber = 17;
    private int delaytime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Delaytime {
      get { return delaytime_; }
      set {
        delaytime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // Casting with as turns any object that is not a NewGuildDeclareWarInfo, and null itself,
      // into null, which the typed overload reports as unequal.
      return Equals(other as NewGuildDeclareWarInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(NewGuildDeclareWarInfo other) {
      // A null argument is never equal, and the same reference is equal without comparing any
      // fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Idx != other.Idx) return false;
      // String fields compare by value with !=, which is ordinal and case-sensitive.
      if (Defname != other.Defname) return false;
      if (Defmastername != other.Defmastername) return false;
      if (Defflag != other.Defflag) return false;
      if (Defflagc != other.Defflagc) return false;
      if (Deflv != other.Deflv) return false;
      if (Defpower != other.Defpower) return false;
      if (Ackname != other.Ackname) return false;
      if (Ackmastername != other.Ackmastername) return false;
      if (Ackflag != other.Ackflag) return false;
      if (Ackflagc != other.Ackflagc) return false;
      if (Fund != other.Fund) return false;
      if (Acklv != other.Acklv) return false;
      if (Ackpower != other.Ackpower) return false;
      if (State != other.State) return false;
      if (Time != other.Time) return false;
      if (Delaytime != other.Delaytime) return false;
      // Static object.Equals treats two null unknown-field sets as equal and a null one against a
      // non-null one as unequal. Otherwise it defers to UnknownFieldSet.Equals.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default field only, so an unset field and one
      // holding zero or "" hash the same. For example, a message with only Idx = 5 hashes to 1 ^ 5
      // = 4, because uint.GetHashCode returns the value itself.
      int hash = 1;
      if (Idx != 0) hash ^= Idx.GetHashCode();
      if (Defname.Length != 0) hash ^= Defname.GetHashCode();
      if (Defmastername.Length != 0) hash ^= Defmastername.GetHashCode();
      if (Defflag != 0) hash ^= Defflag.GetHashCode();
      if (Defflagc != 0) hash ^= Defflagc.GetHashCode();
      if (Deflv != 0) hash ^= Deflv.GetHashCode();
      if (Defpower != 0) hash ^= Defpower.GetHashCode();
      if (Ackname.Length != 0) hash ^= Ackname.GetHashCode();
      if (Ackmastername.Length != 0) hash ^= Ackmastername.GetHashCode();
      if (Ackflag != 0) hash ^= Ackflag.GetHashCode();
      if (Ackflagc != 0) hash ^= Ackflagc.GetHashCode();
      if (Fund != 0) hash ^= Fund.GetHashCode();
      if (Acklv != 0) hash ^= Acklv.GetHashCode();
      if (Ackpower != 0) hash ^= Ackpower.GetHashCode();
      if (State != 0) hash ^= State.GetHashCode();
      if (Time != 0) hash ^= Time.GetHashCode();
      if (Delaytime != 0) hash ^= Delaytime.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON text for logs and debugging, taking field names from the Descriptor above.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Writes fields in ascending field-number order, each as a tag followed by its value. A tag
      // is (field number << 3) | wire type, so Idx, which is field 1 as a varint, gets (1 << 3) |
      // 0 = 8.
      if (Idx != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Idx);
      }
      if (Defname.Length != 0) {
        // 18 = (2 << 3) | 2: field 2 with the length-delimited wire type, whose value is a
        // byte-count prefix followed by the UTF-8 bytes of the string.
        output.WriteRawTag(18);
        output.WriteString(Defname);
      }
      if (Defmastername.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Defmastername);
      }
      if (Defflag != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(Defflag);
      }
      if (Defflagc != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(Defflagc);
      }
      if (Deflv != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(Deflv);
      }
      if (Defpower != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(Defpower);
      }
      if (Ackname.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Ackname);
      }
      if (Ackmastername.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(Ackmastername);
      }
      if (Ackflag != 0) {
        output.WriteRawTag(80);
        output.WriteUInt32(Ackflag);
      }
      if (Ackflagc != 0) {
        output.WriteRawTag(88);
        output.WriteUInt32(Ackflagc);
      }
      if (Fund != 0) {
        output.WriteRawTag(96);
        output.WriteUInt32(Fund);
      }
      if (Acklv != 0) {
        output.WriteRawTag(104);
        output.WriteUInt32(Acklv);
      }
      if (Ackpower != 0) {
        output.WriteRawTag(112);
        output.WriteUInt32(Ackpower);
      }
      if (State != 0) {
        output.WriteRawTag(120);
        output.WriteInt32(State);
      }
      if (Time != 0) {
        // Field 16 gives tag (16 << 3) | 0 = 128, which needs two varint bytes: 128 with its
        // continuation bit set, then 1. Field 17 below writes 136, 1 the same way.
        output.WriteRawTag(128, 1);
        output.WriteInt32(Time);
      }
      if (Delaytime != 0) {
        output.WriteRawTag(136, 1);
        output.WriteInt32(Delaytime);
      }
      if (_unknownFields != null) {
        // Unknown fields go after the known ones, so bytes kept while parsing are sent out again
        // unchanged.
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must mirror WriteTo exactly, with the same conditions and fields, because the byte buffer
      // for serialization is sized from this result. Each present field adds its tag length plus
      // its value length. For example, Idx = 300 adds 1 + 2 = 3 bytes.
      int size = 0;
      if (Idx != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Idx);
      }
      if (Defname.Length != 0) {
        // ComputeStringSize includes the length prefix, so a name of 3 UTF-8 bytes adds 1 + (1 +
        // 3) = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Defname);
      }
      if (Defmastername.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Defmastername);
      }
      if (Defflag != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Defflag);
      }
      if (Defflagc != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Defflagc);
      }
      if (Deflv != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Deflv);
      }
      if (Defpower != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Defpower);
      }
      if (Ackname.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Ackname);
      }
      if (Ackmastername.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Ackmastername);
      }
      if (Ackflag != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Ackflag);
      }
      if (Ackflagc != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Ackflagc);
      }
      if (Fund != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Fund);
      }
      if (Acklv != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Acklv);
      }
      if (Ackpower != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Ackpower);
      }
      if (State != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(State);
      }
      if (Time != 0) {
        // 2 rather than 1 because the tags of fields 16 and 17 take two varint bytes, as WriteTo
        // shows.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Time);
      }
      if (Delaytime != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Delaytime);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(NewGuildDeclareWarInfo other) {
      // Merging from null is a no-op.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a zero or empty field in other can never reset this
      // one. With Fund = 5 here and other.Fund = 0, Fund stays 5.
      if (other.Idx != 0) {
        Idx = other.Idx;
      }
      if (other.Defname.Length != 0) {
        Defname = other.Defname;
      }
      if (other.Defmastername.Length != 0) {
        Defmastername = other.Defmastername;
      }
      if (other.Defflag != 0) {
        Defflag = other.Defflag;
      }
      if (other.Defflagc != 0) {
        Defflagc = other.Defflagc;
      }
      if (other.Deflv != 0) {
        Deflv = other.Deflv;
      }
      if (other.Defpower != 0) {
        Defpower = other.Defpower;
      }
      if (other.Ackname.Length != 0) {
        Ackname = other.Ackname;
      }
      if (other.Ackmastername.Length != 0) {
        Ackmastername = other.Ackmastername;
      }
      if (other.Ackflag != 0) {
        Ackflag = other.Ackflag;
      }
      if (other.Ackflagc != 0) {
        Ackflagc = other.Ackflagc;
      }
      if (other.Fund != 0) {
        Fund = other.Fund;
      }
      if (other.Acklv != 0) {
        Acklv = other.Acklv;
      }
      if (other.Ackpower != 0) {
        Ackpower = other.Ackpower;
      }
      if (other.State != 0) {
        State = other.State;
      }
      if (other.Time != 0) {
        Time = other.Time;
      }
      if (other.Delaytime != 0) {
        Delaytime = other.Delaytime;
      }
      // Combines both unknown-field sets, creating this one's set if it was null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, or at the end of the current length-limited
      // message, which ends the loop. A field that appears twice is simply overwritten, so the
      // last value wins.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed is stored raw rather than dropped, including a known field number
            // sent with another wire type: field 1 as length-delimited arrives as tag 10, not 8.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Idx = input.ReadUInt32();
            break;
          }
          case 18: {
            Defname = input.ReadString();
            break;
          }
          case 26: {
            Defmastername = input.ReadString();
            break;
          }
          case 32: {
            Defflag = input.ReadUInt32();
            break;
          }
          case 40: {
            Defflagc = input.ReadUInt32();
            break;
          }
          case 48: {
            Deflv = input.ReadUInt32();
            break;
          }
          case 56: {
            Defpower = input.ReadUInt32();
            break;
          }
          case 66: {
            Ackname = input.ReadString();
            break;
          }
          case 74: {
            Ackmastername = input.ReadString();
            break;
          }
          case 80: {
            Ackflag = input.ReadUInt32();
            break;
          }
          case 88: {
            Ackflagc = input.ReadUInt32();
            break;
          }
          case 96: {
            Fund = input.ReadUInt32();
            break;
          }
          case 104: {
            Acklv = input.ReadUInt32();
            break;
          }
          case 112: {
            Ackpower = input.ReadUInt32();
            break;
          }
          case 120: {
            // ReadInt32 reads a varint and keeps its low 32 bits, which accepts the ten-byte form
            // that WriteInt32 produces for negative values.
            State = input.ReadInt32();
            break;
          }
          case 128: {
            // 128 is the value of the two bytes 128, 1 that WriteTo emits for field 16. ReadTag
            // decodes the whole varint, so one case label is enough.
            Time = input.ReadInt32();
            break;
          }
          case 136: {
            Delaytime = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
