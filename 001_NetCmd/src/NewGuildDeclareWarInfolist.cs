/*
 * Wraps a repeated sequence of NewGuildDeclareWarInfo records in one message field and converts it
 * to and from protobuf binary form. Each element is written through _repeated_list_codec as its
 * own tag-10, length-prefixed entry, and parsing appends elements one by one in that same format.
 * The list has no setter, so callers fill or clear List in place. Merging appends to the list
 * rather than replacing it.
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
  public sealed partial class NewGuildDeclareWarInfoList : pb::IMessage<NewGuildDeclareWarInfoList> {
    private static readonly pb::MessageParser<NewGuildDeclareWarInfoList> _parser = new pb::MessageParser<NewGuildDeclareWarInfoList>(() => new NewGuildDeclareWarInfoList());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NewGuildDeclareWarInfoList> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the schema by position in the shared file descriptor's message list. This index
      // must point at the list message, not at the element type.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[166]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfoList() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfoList(NewGuildDeclareWarInfoList other) : this() {
      // Gives the copy its own RepeatedField, so adding to or removing from either list does not
      // affect the other.
      list_ = other.list_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewGuildDeclareWarInfoList Clone() {
      return new NewGuildDeclareWarInfoList(this);
    }

    /// <summary>Field number for the "list" field.</summary>
    public const int ListFieldNumber = 1;
    /// <summary>
    /// 10 = (1 &lt;&lt; 3) | 2: field 1 with the length-delimited wire type. Each element's bytes
    /// follow this tag and a size prefix, and the element type's Parser reads them back.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.NewGuildDeclareWarInfo> _repeated_list_codec
        = pb::FieldCodec.ForMessage(10, global::NetCmd.NewGuildDeclareWarInfo.Parser);
    /// <summary>
    /// Readonly and created here, so List is never null and an empty list is the default state.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.NewGuildDeclareWarInfo> list_ = new pbc::RepeatedField<global::NetCmd.NewGuildDeclareWarInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::NetCmd.NewGuildDeclareWarInfo> List {
      get { return list_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as NewGuildDeclareWarInfoList);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(NewGuildDeclareWarInfoList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField.Equals compares the element count, then the elements pairwise in order. The
      // same records in a different order are therefore unequal.
      if(!list_.Equals(other.list_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Mixed in even when the list is empty, unlike the skipped default scalars in the element
      // type.
      hash ^= list_.GetHashCode();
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
      // Writes nothing for an empty list. Otherwise it writes one tag, size and element entry per
      // record, in list order.
      list_.WriteTo(output, _repeated_list_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      size += list_.CalculateSize(_repeated_list_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(NewGuildDeclareWarInfoList other) {
      if (other == null) {
        return;
      }
      // Appends other's elements after the existing ones without removing duplicates. Merging a
      // two-element list into a three-element one yields five.
      list_.Add(other.list_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Each tag-10 entry holds one length-prefixed element, which is parsed and appended.
            // Elements keep their wire order, and repeated occurrences accumulate rather than
            // overwrite.
            list_.AddEntriesFrom(input, _repeated_list_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
