/*
 * Defines a protobuf message with an unsigned selectGrade and a signed ret, implementing the
 * Google.Protobuf IMessage contract. Instances come from Parser, which builds an empty message for
 * MergeFrom(CodedInputStream) to fill, or from Clone and the copy constructor. CalculateSize and
 * WriteTo skip any field equal to 0. A message with both fields at 0 and no unknown fields
 * therefore serializes to zero bytes. Unrecognised tags read during parsing are kept in
 * _unknownFields and written back out after the known fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class GoldEquipChangeGrade : pb::IMessage<GoldEquipChangeGrade> {
    private static readonly pb::MessageParser<GoldEquipChangeGrade> _parser = new pb::MessageParser<GoldEquipChangeGrade>(() => new GoldEquipChangeGrade());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GoldEquipChangeGrade> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index into the NetcmdSunReflection descriptor's message list; it must match that list's
      // order for reflection and JSON output to describe this type.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[448]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipChangeGrade() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipChangeGrade(GoldEquipChangeGrade other) : this() {
      // Both fields are value types, so plain assignment yields an independent copy; only the
      // unknown field set needs its own Clone call.
      selectGrade_ = other.selectGrade_;
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipChangeGrade Clone() {
      return new GoldEquipChangeGrade(this);
    }

    /// <summary>Field number for the "selectGrade" field.</summary>
    public const int SelectGradeFieldNumber = 1;
    private uint selectGrade_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint SelectGrade {
      get { return selectGrade_; }
      set {
        selectGrade_ = value;
      }
    }

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 2;
    /// <summary>
    /// Signed, unlike SelectGrade, so it can hold negative values, which cost more on the wire (see
    /// CalculateSize).
    /// </summary>
    private int ret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Ret {
      get { return ret_; }
      set {
        ret_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GoldEquipChangeGrade);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GoldEquipChangeGrade other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SelectGrade != other.SelectGrade) return false;
      if (Ret != other.Ret) return false;
      // Unknown fields are part of equality, so differing unparsed data alone makes two instances
      // unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // With both fields 0 and no unknown fields the hash stays at 1, the value every default
      // instance gets.
      int hash = 1;
      if (SelectGrade != 0) hash ^= SelectGrade.GetHashCode();
      if (Ret != 0) hash ^= Ret.GetHashCode();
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
      if (SelectGrade != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(SelectGrade);
      }
      if (Ret != 0) {
        // Tag 16 is field 2 with varint wire type ((2 << 3) | 0).
        output.WriteRawTag(16);
        output.WriteInt32(Ret);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (SelectGrade != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SelectGrade);
      }
      if (Ret != 0) {
        // ComputeInt32Size sign-extends negatives to 64 bits: Ret = -1 costs 1 + 10 = 11 bytes,
        // while Ret = 5 costs 1 + 1 = 2.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GoldEquipChangeGrade other) {
      if (other == null) {
        return;
      }
      if (other.SelectGrade != 0) {
        SelectGrade = other.SelectGrade;
      }
      // Because 0 means unset, a merge can never reset Ret to 0; only direct assignment can.
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // A 0 from ReadTag marks the end of this message's bytes and stops the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            SelectGrade = input.ReadUInt32();
            break;
          }
          // If tag 16 arrives twice, the later value overwrites the earlier one.
          case 16: {
            Ret = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}
#endregion Designer generated code
