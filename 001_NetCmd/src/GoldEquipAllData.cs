/*
 * Holds one protobuf message with an unsigned selectGrade and two int-keyed maps, implementing the
 * Google.Protobuf IMessage contract for it; gradeMap holds GoldEquipOneGradeBag messages and
 * equipMap holds ObjProperty messages. Parsing goes through Parser, whose factory makes an empty
 * instance that MergeFrom(CodedInputStream) then fills tag by tag. Serializing uses CalculateSize
 * and WriteTo, which have to walk the fields the same way so that length prefixes match the bytes
 * written. A zero selectGrade or an empty map puts nothing on the wire, and unrecognised tags are
 * kept in _unknownFields so they survive a parse-and-write round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class GoldEquipAllData : pb::IMessage<GoldEquipAllData> {
    /// <summary>
    /// Shared static parser; its factory gives every parse a fresh, empty instance to merge into.
    /// </summary>
    private static readonly pb::MessageParser<GoldEquipAllData> _parser = new pb::MessageParser<GoldEquipAllData>(() => new GoldEquipAllData());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, which is why WriteTo,
    /// CalculateSize and GetHashCode test it before use.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GoldEquipAllData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index into the message list of the NetcmdSunReflection file descriptor; it has to agree
      // with that list's order or reflection and JSON output would describe the wrong message
      // type.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[447]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipAllData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipAllData(GoldEquipAllData other) : this() {
      selectGrade_ = other.selectGrade_;
      // Each map gets its own new MapField, so adding or removing keys on the copy leaves the
      // source's maps unchanged.
      gradeMap_ = other.gradeMap_.Clone();
      equipMap_ = other.equipMap_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipAllData Clone() {
      return new GoldEquipAllData(this);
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

    /// <summary>Field number for the "gradeMap" field.</summary>
    public const int GradeMapFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with length-delimited wire type ((2 &lt;&lt; 3) | 2); each entry is
    /// written as a small embedded message whose int key sits under tag 8 and whose
    /// GoldEquipOneGradeBag value sits under tag 18.
    /// </summary>
    private static readonly pbc::MapField<int, global::NetCmd.GoldEquipOneGradeBag>.Codec _map_gradeMap_codec
        = new pbc::MapField<int, global::NetCmd.GoldEquipOneGradeBag>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::NetCmd.GoldEquipOneGradeBag.Parser), 18);
    /// <summary>
    /// Readonly and exposed only through a getter, so callers edit the map in place, cannot replace
    /// it, and never see null.
    /// </summary>
    private readonly pbc::MapField<int, global::NetCmd.GoldEquipOneGradeBag> gradeMap_ = new pbc::MapField<int, global::NetCmd.GoldEquipOneGradeBag>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::MapField<int, global::NetCmd.GoldEquipOneGradeBag> GradeMap {
      get { return gradeMap_; }
    }

    /// <summary>Field number for the "equipMap" field.</summary>
    public const int EquipMapFieldNumber = 3;
    /// <summary>
    /// Same entry layout as gradeMap, but under tag 26, field 3 length-delimited ((3 &lt;&lt; 3) |
    /// 2).
    /// </summary>
    private static readonly pbc::MapField<int, global::NetCmd.ObjProperty>.Codec _map_equipMap_codec
        = new pbc::MapField<int, global::NetCmd.ObjProperty>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::NetCmd.ObjProperty.Parser), 26);
    private readonly pbc::MapField<int, global::NetCmd.ObjProperty> equipMap_ = new pbc::MapField<int, global::NetCmd.ObjProperty>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::MapField<int, global::NetCmd.ObjProperty> EquipMap {
      get { return equipMap_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GoldEquipAllData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GoldEquipAllData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SelectGrade != other.SelectGrade) return false;
      if (!GradeMap.Equals(other.GradeMap)) return false;
      if (!EquipMap.Equals(other.EquipMap)) return false;
      // Unknown fields count toward equality, so matching known fields with different unrecognised
      // data still compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Skipping 0 mirrors WriteTo, which treats 0 as unset.
      if (SelectGrade != 0) hash ^= SelectGrade.GetHashCode();
      hash ^= GradeMap.GetHashCode();
      hash ^= EquipMap.GetHashCode();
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
      // A SelectGrade of 0 writes no bytes and reads back as 0 anyway, because 0 is the default.
      if (SelectGrade != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(SelectGrade);
      }
      // Each entry carries its own tag and length prefix, and an empty map writes nothing.
      gradeMap_.WriteTo(output, _map_gradeMap_codec);
      equipMap_.WriteTo(output, _map_equipMap_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (SelectGrade != 0) {
        // One tag byte plus the varint: SelectGrade 300 needs two varint bytes, so this adds 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SelectGrade);
      }
      size += gradeMap_.CalculateSize(_map_gradeMap_codec);
      size += equipMap_.CalculateSize(_map_equipMap_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GoldEquipAllData other) {
      if (other == null) {
        return;
      }
      // A zero in the source counts as unset and cannot clear a value already here; the maps below
      // are combined entry by entry, not replaced.
      if (other.SelectGrade != 0) {
        SelectGrade = other.SelectGrade;
      }
      gradeMap_.Add(other.gradeMap_);
      equipMap_.Add(other.equipMap_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited message, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Switching on the full tag means a known field number sent with another wire type also
          // lands here and is kept, not dropped.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // If tag 8 appears more than once, the last value read wins.
            SelectGrade = input.ReadUInt32();
            break;
          }
          case 18: {
            // Tag 18 recurs once per entry, so each hit of this case adds a single key/value pair.
            gradeMap_.AddEntriesFrom(input, _map_gradeMap_codec);
            break;
          }
          case 26: {
            equipMap_.AddEntriesFrom(input, _map_equipMap_codec);
            break;
          }
        }
      }
    }

  }

}
#endregion Designer generated code
