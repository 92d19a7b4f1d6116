/*
 * Wraps a relation-type number and an optional embedded RelationData into one protobuf message,
 * with the nested entry written as a length-delimited submessage. A null Relation means the field
 * is absent: it is skipped on write, left out of size and hash, and created only when a parse or
 * merge supplies data for it. Both merge paths merge into an existing Relation instead of
 * replacing it, and Clone copies the nested entry deeply.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  ///	s好友/仇人数据刷新
  /// </summary>
  public sealed partial class RelationUpdate : pb::IMessage<RelationUpdate> {
    private pb::UnknownFieldSet _unknownFields;

    partial void OnConstruction();

    public RelationUpdate() {
      OnConstruction();
    }

    public RelationUpdate(RelationUpdate other) : this() {
      relationType_ = other.relationType_;
      // Clones the nested entry, so editing the copy's Relation leaves the source untouched; a
      // null source stays null.
      Relation = other.relation_ != null ? other.Relation.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public RelationUpdate Clone() {
      return new RelationUpdate(this);
    }

    /// <summary>Field number for the "RelationType" field.</summary>
    public const int RelationTypeFieldNumber = 1;
    private uint relationType_;
    /// <summary>
    ///关系类型	1好友 2仇人 3陌生人
    /// </summary>
    public uint RelationType {
      get { return relationType_; }
      set {
        relationType_ = value;
      }
    }

    /// <summary>Field number for the "Relation" field.</summary>
    public const int RelationFieldNumber = 2;
    private global::NetCmd.RelationData relation_;
    /// <summary>
    ///更新关系玩家数据
    /// </summary>
    public global::NetCmd.RelationData Relation {
      get { return relation_; }
      // Unlike the string setters in RelationData, this accepts null, which clears the field.
      set {
        relation_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as RelationUpdate);
    }

    public bool Equals(RelationUpdate other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (RelationType != other.RelationType) return false;
      // object.Equals treats two nulls as equal and one null as unequal, and otherwise uses
      // RelationData's field-by-field Equals.
      if (!object.Equals(Relation, other.Relation)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (RelationType != 0) hash ^= RelationType.GetHashCode();
      if (relation_ != null) hash ^= Relation.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (RelationType != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(RelationType);
      }
      // Tag 18 is (2 << 3) | 2, length-delimited; WriteMessage writes the nested size as a varint
      // before the nested bytes. An empty but non-null Relation is still written, as tag 18
      // followed by length 0.
      if (relation_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Relation);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (RelationType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RelationType);
      }
      if (relation_ != null) {
        // ComputeMessageSize counts the length prefix plus the nested CalculateSize, so an empty
        // Relation costs 1 + 1 = 2 bytes here.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Relation);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(RelationUpdate other) {
      if (other == null) {
        return;
      }
      if (other.RelationType != 0) {
        RelationType = other.RelationType;
      }
      // Merges field by field into the existing entry rather than swapping references, so fields
      // that are zero in other.Relation keep their current values.
      if (other.relation_ != null) {
        if (relation_ == null) {
          relation_ = new global::NetCmd.RelationData();
        }
        Relation.MergeFrom(other.Relation);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            RelationType = input.ReadUInt32();
            break;
          }
          case 18: {
            // Creates the entry on first sight, then ReadMessage bounds reading by the length
            // prefix and merges into it, so a Relation field appearing twice in the input combines
            // both copies.
            if (relation_ == null) {
              relation_ = new global::NetCmd.RelationData();
            }
            input.ReadMessage(relation_);
            break;
          }
        }
      }
    }

    private static readonly pb::MessageParser<RelationUpdate> _parser = new pb::MessageParser<RelationUpdate>(() => new RelationUpdate());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RelationUpdate> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[191]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

  }

  #endregion

}
