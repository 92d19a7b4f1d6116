/*
 * Defines the NpcCommand protobuf message, which pairs an unsigned object ID with a command
 * string, a type and three display values, two of them ints and one a string. The shared parser
 * builds an empty instance, and MergeFrom(CodedInputStream) fills it tag by tag. WriteTo and
 * CalculateSize skip zero numbers and empty strings, and tags the reader does not recognise are
 * kept in _unknownFields, written back out, and included in Equals and GetHashCode.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  public sealed class NpcCommand : pb::IMessage<NpcCommand> {
    private static readonly pb::MessageParser<NpcCommand> _parser = new pb::MessageParser<NpcCommand>(() => new NpcCommand());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<NpcCommand> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Position 75 in the shared descriptor's message list supplies this type's reflection data,
      // so that list's order has to stay in step with this index.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[75]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NpcCommand() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NpcCommand(NpcCommand other) : this() {
      objID_ = other.objID_;
      // Strings are copied as references. The unknown-field set is cloned rather than shared.
      strCommand_ = other.strCommand_;
      type_ = other.type_;
      butShow_ = other.butShow_;
      paintedShow_ = other.paintedShow_;
      arroShow_ = other.arroShow_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NpcCommand Clone() {
      return new NpcCommand(this);
    }

    /// <summary>Field number for the "objID" field.</summary>
    public const int ObjIDFieldNumber = 1;
    private uint objID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint ObjID {
      get { return objID_; }
      set {
        objID_ = value;
      }
    }

    /// <summary>Field number for the "strCommand" field.</summary>
    public const int StrCommandFieldNumber = 2;
    /// <summary>
    /// Strings start as empty rather than null, and the setter rejects null through CheckNotNull.
    /// The Length checks below can therefore run without null tests.
    /// </summary>
    private string strCommand_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string StrCommand {
      get { return strCommand_; }
      set {
        strCommand_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 3;
    private int type_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "butShow" field.</summary>
    public const int ButShowFieldNumber = 4;
    private int butShow_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int ButShow {
      get { return butShow_; }
      set {
        butShow_ = value;
      }
    }

    /// <summary>Field number for the "paintedShow" field.</summary>
    public const int PaintedShowFieldNumber = 5;
    private string paintedShow_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string PaintedShow {
      get { return paintedShow_; }
      set {
        paintedShow_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "arroShow" field.</summary>
    public const int ArroShowFieldNumber = 6;
    private int arroShow_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int ArroShow {
      get { return arroShow_; }
      set {
        arroShow_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as NpcCommand);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(NpcCommand other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjID != other.ObjID) return false;
      // String fields use the string == operator, an ordinal comparison, so any difference in case
      // or characters makes the messages unequal.
      if (StrCommand != other.StrCommand) return false;
      if (Type != other.Type) return false;
      if (ButShow != other.ButShow) return false;
      if (PaintedShow != other.PaintedShow) return false;
      if (ArroShow != other.ArroShow) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      // An empty string counts as unset and adds nothing to the hash, matching how WriteTo skips
      // it.
      if (StrCommand.Length != 0) hash ^= StrCommand.GetHashCode();
      if (Type != 0) hash ^= Type.GetHashCode();
      if (ButShow != 0) hash ^= ButShow.GetHashCode();
      if (PaintedShow.Length != 0) hash ^= PaintedShow.GetHashCode();
      if (ArroShow != 0) hash ^= ArroShow.GetHashCode();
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
      if (ObjID != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(ObjID);
      }
      if (StrCommand.Length != 0) {
        // Key 18 is field 2 with wire type 2. WriteString writes the UTF-8 byte length and then
        // the bytes, so "go" becomes 12 02 67 6F.
        output.WriteRawTag(18);
        output.WriteString(StrCommand);
      }
      if (Type != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Type);
      }
      if (ButShow != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(ButShow);
      }
      if (PaintedShow.Length != 0) {
        // Key 42 is field 5, length-delimited like field 2. Key 48 below is field 6 as a varint.
        output.WriteRawTag(42);
        output.WriteString(PaintedShow);
      }
      if (ArroShow != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(ArroShow);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (ObjID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (StrCommand.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 byte count, which exceeds the
        // character count for non-ASCII text.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StrCommand);
      }
      if (Type != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
      }
      if (ButShow != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ButShow);
      }
      if (PaintedShow.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PaintedShow);
      }
      if (ArroShow != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ArroShow);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(NpcCommand other) {
      if (other == null) {
        return;
      }
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      // An empty source string does not clear a string already set here, just as zero numbers do
      // not overwrite.
      if (other.StrCommand.Length != 0) {
        StrCommand = other.StrCommand;
      }
      if (other.Type != 0) {
        Type = other.Type;
      }
      if (other.ButShow != 0) {
        ButShow = other.ButShow;
      }
      if (other.PaintedShow.Length != 0) {
        PaintedShow = other.PaintedShow;
      }
      if (other.ArroShow != 0) {
        ArroShow = other.ArroShow;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. A repeated key keeps the last
      // value read.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags without a case are kept as unknown fields rather than dropped, so a later
            // WriteTo emits them again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // Field 1 is read as unsigned, matching the WriteUInt32 used when writing ObjID.
            ObjID = input.ReadUInt32();
            break;
          }
          case 18: {
            // ReadString assigns through the setter, so a decoded string is never null.
            StrCommand = input.ReadString();
            break;
          }
          case 24: {
            Type = input.ReadInt32();
            break;
          }
          case 32: {
            ButShow = input.ReadInt32();
            break;
          }
          case 42: {
            PaintedShow = input.ReadString();
            break;
          }
          case 48: {
            ArroShow = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
