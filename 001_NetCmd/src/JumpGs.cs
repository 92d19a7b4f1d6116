/*
 * Carries two unsigned ints, three signed ints and one string as a protobuf message, with the same
 * read, write, size, merge and equality members as the other messages here. Zero and the empty
 * string mean "not set": WriteTo and CalculateSize skip them, MergeFrom(JumpGs) ignores them and
 * GetHashCode leaves them out. Reading through Parser or MergeFrom(CodedInputStream) fills the
 * fields by tag, with the last value winning, and keeps anything unrecognized in _unknownFields so
 * that WriteTo can emit it again. Each field is independent state, and no call order is needed
 * beyond setting fields before writing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {
  public sealed class JumpGs : pb::IMessage<JumpGs> {
    /// <summary>
    /// Shared parser whose factory gives every parse a new empty message to fill.
    /// </summary>
    private static readonly pb::MessageParser<JumpGs> _parser = new pb::MessageParser<JumpGs>(() => new JumpGs());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<JumpGs> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor {
      // Index 9 in the shared descriptor's message list; it has to follow any reordering of that
      // list.
      get { return NetcmdSunReflection.Descriptor.MessageTypes[9]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JumpGs() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JumpGs(JumpGs other) : this() {
      // Every field is a value type or an immutable string, so plain assignment yields an
      // independent copy.
      desGs_ = other.desGs_;
      desMapCode_ = other.desMapCode_;
      desX_ = other.desX_;
      desY_ = other.desY_;
      desH_ = other.desH_;
      reslut_ = other.reslut_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public JumpGs Clone() {
      return new JumpGs(this);
    }

    public const int DesGsFieldNumber = 1;
    /// <summary>
    /// Unsigned varint on the wire: values up to 127 take one byte, 300 takes two, and 4294967295
    /// takes five.
    /// </summary>
    private uint desGs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public uint DesGs {
      get { return desGs_; }
      set {
        desGs_ = value;
      }
    }

    /// <summary>Field number for the "des_MapCode" field.</summary>
    public const int DesMapCodeFieldNumber = 2;
    /// <summary>
    /// Never null: it starts as "" and the setter rejects null.
    /// </summary>
    private string desMapCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public string DesMapCode {
      get { return desMapCode_; }
      set {
        desMapCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "des_x" field.</summary>
    public const int DesXFieldNumber = 3;
    /// <summary>
    /// Signed int32 written as a varint without zigzag, so any negative value is sign-extended and
    /// costs ten bytes plus the tag, while 0 costs nothing.
    /// </summary>
    private int desX_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int DesX {
      get { return desX_; }
      set {
        desX_ = value;
      }
    }

    /// <summary>Field number for the "des_y" field.</summary>
    public const int DesYFieldNumber = 4;
    /// <summary>
    /// Same encoding and cost rules as DesX.
    /// </summary>
    private int desY_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int DesY {
      get { return desY_; }
      set {
        desY_ = value;
      }
    }

    /// <summary>Field number for the "des_h" field.</summary>
    public const int DesHFieldNumber = 5;
    /// <summary>
    /// Same encoding and cost rules as DesX.
    /// </summary>
    private int desH_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int DesH {
      get { return desH_; }
      set {
        desH_ = value;
      }
    }

    /// <summary>Field number for the "reslut" field.</summary>
    public const int ReslutFieldNumber = 6;
    /// <summary>
    /// Same unsigned varint encoding as DesGs; a value of 0 cannot be told apart from one never
    /// set.
    /// </summary>
    private uint reslut_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public uint Reslut {
      get { return reslut_; }
      set {
        reslut_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override bool Equals(object other) {
      // Non-JumpGs objects become null here and so compare unequal.
      return Equals(other as JumpGs);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public bool Equals(JumpGs other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order, and the first mismatch returns false without
      // checking the rest.
      if (DesGs != other.DesGs) return false;
      if (DesMapCode != other.DesMapCode) return false;
      if (DesX != other.DesX) return false;
      if (DesY != other.DesY) return false;
      if (DesH != other.DesH) return false;
      if (Reslut != other.Reslut) return false;
      // Unparsed extras must also match for two messages to be equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override int GetHashCode() {
      // Only non-default fields are folded in, so a message whose fields are all 0 or "" and has
      // no unknown fields hashes to 1, the same as a new instance, which keeps the hash consistent
      // with Equals.
      int hash = 1;
      if (DesGs != 0) hash ^= DesGs.GetHashCode();
      if (DesMapCode.Length != 0) hash ^= DesMapCode.GetHashCode();
      if (DesX != 0) hash ^= DesX.GetHashCode();
      if (DesY != 0) hash ^= DesY.GetHashCode();
      if (DesH != 0) hash ^= DesH.GetHashCode();
      if (Reslut != 0) hash ^= Reslut.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override string ToString() {
      // Human-readable JSON for diagnostics, built from the descriptor.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in field-number order, each only when non-zero or non-empty.
      if (DesGs != 0) {
        // Tag 8 = (1 << 3) | 0, field 1 with the varint wire type.
        output.WriteRawTag(8);
        output.WriteUInt32(DesGs);
      }
      if (DesMapCode.Length != 0) {
        // Tag 18 = (2 << 3) | 2, a length-delimited string.
        output.WriteRawTag(18);
        output.WriteString(DesMapCode);
      }
      if (DesX != 0) {
        // Tags 24, 32 and 40 are fields 3, 4 and 5 with wire type 0.
        output.WriteRawTag(24);
        output.WriteInt32(DesX);
      }
      if (DesY != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(DesY);
      }
      if (DesH != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(DesH);
      }
      if (Reslut != 0) {
        // Tag 48 = (6 << 3) | 0.
        output.WriteRawTag(48);
        output.WriteUInt32(Reslut);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int CalculateSize() {
      // Mirrors WriteTo; e.g. DesGs = 300 and DesX = -1, with every other field default, gives (1
      // + 2) + (1 + 10) = 14 bytes.
      int size = 0;
      if (DesGs != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DesGs);
      }
      if (DesMapCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DesMapCode);
      }
      if (DesX != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DesX);
      }
      if (DesY != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DesY);
      }
      if (DesH != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DesH);
      }
      if (Reslut != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Reslut);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(JumpGs other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      // Zero and "" are treated as absent, so a merge cannot reset a field to 0 or ""; to clear
      // one, assign it directly.
      if (other.DesGs != 0) {
        DesGs = other.DesGs;
      }
      if (other.DesMapCode.Length != 0) {
        DesMapCode = other.DesMapCode;
      }
      if (other.DesX != 0) {
        DesX = other.DesX;
      }
      if (other.DesY != 0) {
        DesY = other.DesY;
      }
      if (other.DesH != 0) {
        DesH = other.DesH;
      }
      if (other.Reslut != 0) {
        Reslut = other.Reslut;
      }
      // Unknown fields from both sides are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Loops until ReadTag reports end of input with 0.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unmatched tags, including a known field number sent with an unexpected wire type,
            // are kept instead of discarded.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            DesGs = input.ReadUInt32();
            break;
          }
          case 18: {
            DesMapCode = input.ReadString();
            break;
          }
          case 24: {
            // ReadInt32 keeps the low 32 bits of the varint, so the ten-byte form of a negative
            // number comes back as the original value.
            DesX = input.ReadInt32();
            break;
          }
          case 32: {
            DesY = input.ReadInt32();
            break;
          }
          case 40: {
            DesH = input.ReadInt32();
            break;
          }
          case 48: {
            Reslut = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
