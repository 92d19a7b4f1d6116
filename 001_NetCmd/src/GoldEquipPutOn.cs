/*
 * Defines a protobuf message with three unsigned fields, objID, grade and pos, and a signed ret,
 * implementing the Google.Protobuf IMessage contract. All four are varint fields numbered 1 to 4,
 * with tags 8, 16, 24 and 32. WriteTo, CalculateSize and both MergeFrom overloads handle the
 * fields in that same order. A field left at 0 is not written, does not change the hash and is not
 * copied by MergeFrom(GoldEquipPutOn), so 0 cannot be told apart from unset. Unrecognised tags are
 * kept in _unknownFields and written after the known fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class GoldEquipPutOn : pb::IMessage<GoldEquipPutOn> {
    /// <summary>
    /// Shared parser whose factory supplies a fresh, empty instance for every parse.
    /// </summary>
    private static readonly pb::MessageParser<GoldEquipPutOn> _parser = new pb::MessageParser<GoldEquipPutOn>(() => new GoldEquipPutOn());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GoldEquipPutOn> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index into the NetcmdSunReflection descriptor's message list; it must match that list's
      // order.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[449]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipPutOn() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipPutOn(GoldEquipPutOn other) : this() {
      // All four fields are value types, so assignment gives an independent copy; only the unknown
      // field set is cloned separately.
      objID_ = other.objID_;
      grade_ = other.grade_;
      pos_ = other.pos_;
      ret_ = other.ret_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipPutOn Clone() {
      return new GoldEquipPutOn(this);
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

    /// <summary>Field number for the "grade" field.</summary>
    public const int GradeFieldNumber = 2;
    private uint grade_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Grade {
      get { return grade_; }
      set {
        grade_ = value;
      }
    }

    /// <summary>Field number for the "pos" field.</summary>
    public const int PosFieldNumber = 3;
    private uint pos_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Pos {
      get { return pos_; }
      set {
        pos_ = value;
      }
    }

    /// <summary>Field number for the "ret" field.</summary>
    public const int RetFieldNumber = 4;
    /// <summary>
    /// The only signed field here; a negative value takes ten varint bytes on the wire.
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
      return Equals(other as GoldEquipPutOn);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GoldEquipPutOn other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared one by one, and the unknown field set last, so unparsed data that
      // differs alone makes two instances unequal.
      if (ObjID != other.ObjID) return false;
      if (Grade != other.Grade) return false;
      if (Pos != other.Pos) return false;
      if (Ret != other.Ret) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // uint.GetHashCode returns the value itself, so a message holding only Pos = 3 hashes to 1 ^
      // 3 = 2.
      int hash = 1;
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      if (Grade != 0) hash ^= Grade.GetHashCode();
      if (Pos != 0) hash ^= Pos.GetHashCode();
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
      // Each present field writes one tag byte and then its varint; 0 values write nothing.
      if (ObjID != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(ObjID);
      }
      if (Grade != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Grade);
      }
      if (Pos != 0) {
        // Tag 24 is field 3 as a varint ((3 << 3) | 0).
        output.WriteRawTag(24);
        output.WriteUInt32(Pos);
      }
      if (Ret != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Ret);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // ObjID 200 needs a 1-byte tag plus a 2-byte varint, 3 bytes in all; adding Grade 1 brings
      // the total to 3 + 2 = 5.
      if (ObjID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      if (Grade != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Grade);
      }
      if (Pos != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Pos);
      }
      if (Ret != 0) {
        // ComputeInt32Size sign-extends negatives, so Ret = -1 adds 1 + 10 = 11 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ret);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GoldEquipPutOn other) {
      if (other == null) {
        return;
      }
      // Only nonzero fields of other overwrite this instance, so a merge cannot set any field back
      // to 0.
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      if (other.Grade != 0) {
        Grade = other.Grade;
      }
      if (other.Pos != 0) {
        Pos = other.Pos;
      }
      if (other.Ret != 0) {
        Ret = other.Ret;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // A 0 from ReadTag marks the end of the input and stops the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Tags outside 8, 16, 24 and 32 are stored in _unknownFields so WriteTo can emit them
          // again.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            ObjID = input.ReadUInt32();
            break;
          }
          case 16: {
            Grade = input.ReadUInt32();
            break;
          }
          case 24: {
            Pos = input.ReadUInt32();
            break;
          }
          case 32: {
            Ret = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}
#endregion Designer generated code
