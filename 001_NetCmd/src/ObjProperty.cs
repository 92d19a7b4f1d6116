/*
 * Pairs an unsigned ObjID with a list of PerProperty messages and encodes both in protobuf wire
 * format. The list is a read-only property over one RepeatedField that lives as long as the
 * message, so callers change its contents rather than replace it. One shared codec built for tag
 * 18 writes, sizes and reads every list element, which keeps WriteTo, CalculateSize and
 * MergeFrom(CodedInputStream) in step. Merging appends list entries instead of replacing them,
 * while ObjID follows the usual rule that 0 means not set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {
  public sealed class ObjProperty : pb::IMessage<ObjProperty> {
    /// <summary>
    /// Shared parser; each parse starts from a new message with an empty list.
    /// </summary>
    private static readonly pb::MessageParser<ObjProperty> _parser = new pb::MessageParser<ObjProperty>(() => new ObjProperty());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<ObjProperty> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor {
      // Index 11 in the shared descriptor's message list.
      get { return NetcmdSunReflection.Descriptor.MessageTypes[11]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjProperty() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjProperty(ObjProperty other) : this() {
      objID_ = other.objID_;
      // The list is cloned so the copy owns its own RepeatedField, and adding or removing entries
      // on one message does not change the other.
      objprops_ = other.objprops_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ObjProperty Clone() {
      return new ObjProperty(this);
    }

    /// <summary>Field number for the "ObjID" field.</summary>
    public const int ObjIDFieldNumber = 1;
    private uint objID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public uint ObjID {
      get { return objID_; }
      set {
        objID_ = value;
      }
    }

    /// <summary>Field number for the "objprops" field.</summary>
    public const int ObjpropsFieldNumber = 2;
    /// <summary>
    /// One codec serves all instances: tag 18 is field 2 with wire type 2, each element goes out as
    /// that tag, a varint length and the PerProperty bytes, and PerProperty.Parser reads it back.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.PerProperty> _repeated_objprops_codec
        = pb::FieldCodec.ForMessage(18, global::NetCmd.PerProperty.Parser);
    /// <summary>
    /// readonly and exposed without a setter, so the list is never null and never swapped out; an
    /// empty list writes nothing.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.PerProperty> objprops_ = new pbc::RepeatedField<global::NetCmd.PerProperty>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public pbc::RepeatedField<global::NetCmd.PerProperty> Objprops {
      get { return objprops_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override bool Equals(object other) {
      return Equals(other as ObjProperty);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public bool Equals(ObjProperty other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjID != other.ObjID) return false;
      // RepeatedField compares elements pairwise in order, so the same entries in a different
      // order make the messages unequal.
      if(!objprops_.Equals(other.objprops_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override int GetHashCode() {
      int hash = 1;
      if (ObjID != 0) hash ^= ObjID.GetHashCode();
      // The list is folded in unconditionally, unlike ObjID, so its hash takes part even when the
      // list is empty.
      hash ^= objprops_.GetHashCode();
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
      // Tag 8 = field 1 as a varint; nothing is written when ObjID is 0.
      if (ObjID != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(ObjID);
      }
      // Writes one tag-length-value entry per element and nothing for an empty list.
      objprops_.WriteTo(output, _repeated_objprops_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int CalculateSize() {
      int size = 0;
      if (ObjID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ObjID);
      }
      // For two elements whose encoded sizes are 4 and 6 bytes, this adds (1 + 1 + 4) + (1 + 1 +
      // 6) = 14, one tag byte and one length byte each.
      size += objprops_.CalculateSize(_repeated_objprops_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(ObjProperty other) {
      if (other == null) {
        return;
      }
      // A zero ObjID in the source leaves the current value in place.
      if (other.ObjID != 0) {
        ObjID = other.ObjID;
      }
      // Appends the source's entries after the existing ones; merging the same source twice leaves
      // every entry duplicated.
      objprops_.Add(other.objprops_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags other than 8 and 18 are kept for re-emission by WriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            ObjID = input.ReadUInt32();
            break;
          }
          case 18: {
            // Each occurrence of tag 18 carries one element and appends it, so elements spread
            // through the input accumulate in the order read.
            objprops_.AddEntriesFrom(input, _repeated_objprops_codec);
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
