/*
 * Holds three string fields as a protobuf message and converts it to and from the protobuf binary
 * wire format. Each string starts empty and the setters refuse null, so every member that reads
 * .Length can rely on a non-null value. WriteTo and CalculateSize walk the fields in the same
 * order and skip empty strings, so the reported size matches the bytes written.
 * MergeFrom(CodedInputStream) reverses WriteTo and is what the static Parser drives. Tags the
 * switch does not match are kept in _unknownFields and written back after the known fields, so a
 * read-then-write pass keeps them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {
  public sealed class AppearMapProperty : pb::IMessage<AppearMapProperty> {
    /// <summary>
    /// One parser is shared by all callers; its factory makes a fresh empty instance per parse,
    /// which MergeFrom(CodedInputStream) then fills, so parsed messages share no state.
    /// </summary>
    private static readonly pb::MessageParser<AppearMapProperty> _parser = new pb::MessageParser<AppearMapProperty>(() => new AppearMapProperty());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in; every use either checks for null
    /// or passes it to an UnknownFieldSet helper.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<AppearMapProperty> Parser { get { return _parser; } }
    public static pbr::MessageDescriptor Descriptor {
      // Position 12 in the shared file descriptor's message list; if the order of messages there
      // changes, this index has to change with it.
      get { return NetcmdSunReflection.Descriptor.MessageTypes[12]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AppearMapProperty() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AppearMapProperty(AppearMapProperty other) : this() {
      // Strings are immutable, so copying the references gives an independent copy; only the
      // unknown-field set needs an explicit Clone.
      mapCode_ = other.mapCode_;
      mapName_ = other.mapName_;
      mapProperty_ = other.mapProperty_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AppearMapProperty Clone() {
      return new AppearMapProperty(this);
    }

    /// <summary>Field number for the "MapCode" field.</summary>
    public const int MapCodeFieldNumber = 1;
    /// <summary>
    /// Starts as "" rather than null; an empty value counts as unset and is never written to the
    /// wire.
    /// </summary>
    private string mapCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public string MapCode {
      get { return mapCode_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, which keeps the non-null rule that
        // GetHashCode, WriteTo and CalculateSize depend on.
        mapCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "MapName" field.</summary>
    public const int MapNameFieldNumber = 2;
    private string mapName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public string MapName {
      get { return mapName_; }
      set {
        mapName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "MapProperty" field.</summary>
    public const int MapPropertyFieldNumber = 3;
    private string mapProperty_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public string MapProperty {
      get { return mapProperty_; }
      set {
        mapProperty_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload turns that into false.
      return Equals(other as AppearMapProperty);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public bool Equals(AppearMapProperty other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Ordinal value comparison, field by field; a field never assigned and one set to "" compare
      // equal.
      if (MapCode != other.MapCode) return false;
      if (MapName != other.MapName) return false;
      if (MapProperty != other.MapProperty) return false;
      // Unknown fields count too, so messages with equal known fields but different unparsed
      // extras are unequal; the static Equals treats two nulls as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-empty field, so an all-empty message with no unknown
      // fields hashes to 1; MapCode and MapName both "a" also hash to 1, because equal hashes
      // cancel, while Equals still tells them apart.
      int hash = 1;
      if (MapCode.Length != 0) hash ^= MapCode.GetHashCode();
      if (MapName.Length != 0) hash ^= MapName.GetHashCode();
      if (MapProperty.Length != 0) hash ^= MapProperty.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public override string ToString() {
      // Produces JSON text for logs and debugging via the descriptor, not the binary form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void WriteTo(pb::CodedOutputStream output) {
      // An empty string is skipped, and a reader then sees the field as "" again.
      if (MapCode.Length != 0) {
        // Tag 10 = (1 << 3) | 2, field 1 with the length-delimited wire type; WriteString then
        // emits a varint byte count and the UTF-8 bytes.
        output.WriteRawTag(10);
        output.WriteString(MapCode);
      }
      if (MapName.Length != 0) {
        // Tag 18 = (2 << 3) | 2.
        output.WriteRawTag(18);
        output.WriteString(MapName);
      }
      if (MapProperty.Length != 0) {
        // Tag 26 = (3 << 3) | 2.
        output.WriteRawTag(26);
        output.WriteString(MapProperty);
      }
      if (_unknownFields != null) {
        // Unknown fields are emitted after all known ones.
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public int CalculateSize() {
      // Must mirror WriteTo field for field so that a buffer sized from this value is filled
      // exactly.
      int size = 0;
      if (MapCode.Length != 0) {
        // The 1 is the one-byte tag, since field numbers below 16 fit in one varint byte;
        // ComputeStringSize adds the length prefix and UTF-8 bytes, e.g. "abc" gives 1 + 1 + 3 =
        // 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MapCode);
      }
      if (MapName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MapName);
      }
      if (MapProperty.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MapProperty);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(AppearMapProperty other) {
      // A null source is a no-op, not an error.
      if (other == null) {
        return;
      }
      // Only non-empty values overwrite, so a merge can set a string but never clear it back to
      // "".
      if (other.MapCode.Length != 0) {
        MapCode = other.MapCode;
      }
      if (other.MapName.Length != 0) {
        MapName = other.MapName;
      }
      if (other.MapProperty.Length != 0) {
        MapProperty = other.MapProperty;
      }
      // Unknown fields from both messages are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; each pass consumes one whole
      // field.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any other tag, including fields 1 to 3 arriving with a wire type other than 2, is
            // stored here instead of dropped, so a later WriteTo emits it again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // If a field appears more than once, the last value read wins.
            MapCode = input.ReadString();
            break;
          }
          case 18: {
            MapName = input.ReadString();
            break;
          }
          case 26: {
            MapProperty = input.ReadString();
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
