/*
 * Holds one record of four fields, an int32 ProperCode, an int64 IntValue, a byte-string StrValue
 * and an int32 ValType, encoded in protobuf wire format and carried in lists by ObjProperty.
 * Nothing here ties ValType to which of IntValue or StrValue is filled: all four are read,
 * written, compared and merged on their own. As in the other messages, 0 and empty bytes count as
 * unset: they are left out of the wire output, the size and the hash, and never overwrite a value
 * during MergeFrom(PerProperty). Unrecognized tags are kept in _unknownFields and written back by
 * WriteTo.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {
  public sealed class PerProperty : pb::IMessage<PerProperty> {
    /// <summary>
    /// Shared parser, also used by ObjProperty's list codec to read each element.
    /// </summary>
    private static readonly pb::MessageParser<PerProperty> _parser = new pb::MessageParser<PerProperty>(() => new PerProperty());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<PerProperty> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor {
      // Index 10 in the shared descriptor's message list.
      get { return NetcmdSunReflection.Descriptor.MessageTypes[10]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PerProperty() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PerProperty(PerProperty other) : this() {
      properCode_ = other.properCode_;
      intValue_ = other.intValue_;
      // ByteString is immutable, so sharing the reference is an independent copy.
      strValue_ = other.strValue_;
      valType_ = other.valType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PerProperty Clone() {
      return new PerProperty(this);
    }

    /// <summary>Field number for the "ProperCode" field.</summary>
    public const int ProperCodeFieldNumber = 1;
    /// <summary>
    /// Encoded as an int32 varint: a negative value costs ten bytes and zero costs none.
    /// </summary>
    private int properCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int ProperCode {
      get { return properCode_; }
      set {
        properCode_ = value;
      }
    }

    /// <summary>Field number for the "IntValue" field.</summary>
    public const int IntValueFieldNumber = 2;
    /// <summary>
    /// int64 varint: 1 encodes in one byte and -1 in ten; the 0L checks below treat 0 as unset.
    /// </summary>
    private long intValue_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public long IntValue {
      get { return intValue_; }
      set {
        intValue_ = value;
      }
    }

    /// <summary>Field number for the "strValue" field.</summary>
    public const int StrValueFieldNumber = 3;
    /// <summary>
    /// Raw bytes, not text: written with WriteBytes and never checked as UTF-8; it starts as
    /// ByteString.Empty and the setter rejects null, so .Length is always safe to read.
    /// </summary>
    private pb::ByteString strValue_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public pb::ByteString StrValue {
      get { return strValue_; }
      set {
        strValue_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ValType" field.</summary>
    public const int ValTypeFieldNumber = 4;
    /// <summary>
    /// Same int32 encoding rules as ProperCode.
    /// </summary>
    private int valType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int ValType {
      get { return valType_; }
      set {
        valType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override bool Equals(object other) {
      return Equals(other as PerProperty);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public bool Equals(PerProperty other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ProperCode != other.ProperCode) return false;
      if (IntValue != other.IntValue) return false;
      // ByteString's != compares contents byte by byte, not references.
      if (StrValue != other.StrValue) return false;
      if (ValType != other.ValType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default field.
      int hash = 1;
      if (ProperCode != 0) hash ^= ProperCode.GetHashCode();
      // long.GetHashCode folds the high and low 32 bits into one int.
      if (IntValue != 0L) hash ^= IntValue.GetHashCode();
      if (StrValue.Length != 0) hash ^= StrValue.GetHashCode();
      if (ValType != 0) hash ^= ValType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in order; tags 8, 16, 26 and 32 are fields 1 to 4 with wire types 0, 0,
      // 2 and 0.
      if (ProperCode != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ProperCode);
      }
      if (IntValue != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(IntValue);
      }
      if (StrValue.Length != 0) {
        output.WriteRawTag(26);
        // A varint length prefix followed by the bytes as stored.
        output.WriteBytes(StrValue);
      }
      if (ValType != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(ValType);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int CalculateSize() {
      // Mirrors WriteTo; e.g. ProperCode = 5, IntValue = 0, a 3-byte StrValue and ValType = 1 give
      // (1 + 1) + 0 + (1 + 1 + 3) + (1 + 1) = 9.
      int size = 0;
      if (ProperCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProperCode);
      }
      if (IntValue != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(IntValue);
      }
      if (StrValue.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(StrValue);
      }
      if (ValType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ValType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(PerProperty other) {
      if (other == null) {
        return;
      }
      if (other.ProperCode != 0) {
        ProperCode = other.ProperCode;
      }
      if (other.IntValue != 0L) {
        IntValue = other.IntValue;
      }
      // Non-empty bytes replace the current value outright; the two byte strings are not joined.
      if (other.StrValue.Length != 0) {
        StrValue = other.StrValue;
      }
      if (other.ValType != 0) {
        ValType = other.ValType;
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Runs until ReadTag returns 0 at the end of this message's input.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not listed, including a known field with an unexpected wire type, is kept
            // rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            ProperCode = input.ReadInt32();
            break;
          }
          case 16: {
            // A later duplicate of a field overwrites the earlier value.
            IntValue = input.ReadInt64();
            break;
          }
          case 26: {
            // ReadBytes reads a length prefix and that many bytes; input that ends early makes the
            // read throw.
            StrValue = input.ReadBytes();
            break;
          }
          case 32: {
            ValType = input.ReadInt32();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
