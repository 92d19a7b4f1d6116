/*
 * Carries two unsigned fields, Idx and Res, and converts them to and from protobuf binary form.
 * Parser creates an empty instance that MergeFrom(CodedInputStream) fills tag by tag. WriteTo and
 * CalculateSize skip zero fields under the same conditions, so a message with both fields zero
 * serializes to nothing beyond any unknown fields it keeps. Tags the switch does not recognize are
 * stored in _unknownFields and written back after the known fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// 宣战请求
  /// </summary>
  public sealed partial class NewGuildDeclareWarInfoReq : pb::IMessage<NewGuildDeclareWarInfoReq> {
    private static readonly pb::MessageParser<NewGuildDeclareWarInfoReq> _parser = new pb::MessageParser<NewGuildDeclareWarInfoReq>(() => new NewGuildDeclareWarInfoReq());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NewGuildDeclareWarInfoReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Finds this message's schema by its position in the shared file descriptor's message list.
      // The index must match that list for reflection and JSON output to use the right field
      // names.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[167]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfoReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfoReq(NewGuildDeclareWarInfoReq other) : this() {
      // Both fields are value types and are copied directly. The unknown-field set is cloned, so
      // merging into the copy does not alter the original.
      idx_ = other.idx_;
      res_ = other.res_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfoReq Clone() {
      return new NewGuildDeclareWarInfoReq(this);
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

    /// <summary>Field number for the "res" field.</summary>
    public const int ResFieldNumber = 2;
    private uint res_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Res {
      get { return res_; }
      set {
        res_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as NewGuildDeclareWarInfoReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(NewGuildDeclareWarInfoReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields compare by value, then the unknown-field sets, where two nulls count as equal.
      if (Idx != other.Idx) return false;
      if (Res != other.Res) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // XORs only non-zero fields into a seed of 1. For example, Idx = 2 and Res = 3 give 1 ^ 2 ^
      // 3 = 0.
      int hash = 1;
      if (Idx != 0) hash ^= Idx.GetHashCode();
      if (Res != 0) hash ^= Res.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Idx != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Idx);
      }
      if (Res != 0) {
        // 16 = (2 << 3) | 0: field 2 as a varint.
        output.WriteRawTag(16);
        output.WriteUInt32(Res);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      // One tag byte plus the varint length of each non-zero field. For example, Idx = 1 and Res =
      // 200 give (1 + 1) + (1 + 2) = 5 bytes, matching what WriteTo emits.
      if (Idx != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Idx);
      }
      if (Res != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Res);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(NewGuildDeclareWarInfoReq other) {
      if (other == null) {
        return;
      }
      // Only non-zero values from other overwrite, so a zero in other leaves the existing value in
      // place.
      if (other.Idx != 0) {
        Idx = other.Idx;
      }
      if (other.Res != 0) {
        Res = other.Res;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until ReadTag returns 0 at the end of the input. A repeated field keeps its last
      // value, and any other tag is preserved raw.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Idx = input.ReadUInt32();
            break;
          }
          case 16: {
            Res = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
