/*
 * Defines a protobuf message with three int-keyed maps, to ObjProperty messages, to ints and to
 * bools, plus two unsigned scalars, illusion and illusionLv, and implements the Google.Protobuf
 * IMessage contract for it. GoldEquipAllData stores instances of it as gradeMap values. This
 * class's CalculateSize therefore supplies the length prefix written before each nested copy, and
 * it must count exactly the bytes WriteTo emits. Fields are written in field-number order, with
 * slotUnlockMap after the two scalars, followed by any unknown fields kept from parsing. Zero
 * scalars and empty maps contribute nothing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class GoldEquipOneGradeBag : pb::IMessage<GoldEquipOneGradeBag> {
    private static readonly pb::MessageParser<GoldEquipOneGradeBag> _parser = new pb::MessageParser<GoldEquipOneGradeBag>(() => new GoldEquipOneGradeBag());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<GoldEquipOneGradeBag> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index into the NetcmdSunReflection descriptor's message list; it must line up with that
      // list's order.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[446]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipOneGradeBag() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipOneGradeBag(GoldEquipOneGradeBag other) : this() {
      // Each map becomes a new MapField through Clone, so adding or removing keys on the copy
      // leaves this source's maps untouched; the two uint fields are copied by value.
      equipMap_ = other.equipMap_.Clone();
      strengthenMap_ = other.strengthenMap_.Clone();
      illusion_ = other.illusion_;
      illusionLv_ = other.illusionLv_;
      slotUnlockMap_ = other.slotUnlockMap_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public GoldEquipOneGradeBag Clone() {
      return new GoldEquipOneGradeBag(this);
    }

    /// <summary>Field number for the "equipMap" field.</summary>
    public const int EquipMapFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1, length-delimited ((1 &lt;&lt; 3) | 2); in each entry the int key is under
    /// tag 8 and the ObjProperty value is an embedded message under tag 18.
    /// </summary>
    private static readonly pbc::MapField<int, global::NetCmd.ObjProperty>.Codec _map_equipMap_codec
        = new pbc::MapField<int, global::NetCmd.ObjProperty>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForMessage(18, global::NetCmd.ObjProperty.Parser), 10);
    private readonly pbc::MapField<int, global::NetCmd.ObjProperty> equipMap_ = new pbc::MapField<int, global::NetCmd.ObjProperty>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::MapField<int, global::NetCmd.ObjProperty> EquipMap {
      get { return equipMap_; }
    }

    /// <summary>Field number for the "strengthenMap" field.</summary>
    public const int StrengthenMapFieldNumber = 2;
    /// <summary>
    /// Key and value are both varints, under tags 8 and 16, inside an entry under tag 18 (field 2,
    /// length-delimited); key 1 mapped to value 5 is written as the bytes 18, 4, 8, 1, 16, 5.
    /// </summary>
    private static readonly pbc::MapField<int, int>.Codec _map_strengthenMap_codec
        = new pbc::MapField<int, int>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForInt32(16), 18);
    private readonly pbc::MapField<int, int> strengthenMap_ = new pbc::MapField<int, int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::MapField<int, int> StrengthenMap {
      get { return strengthenMap_; }
    }

    /// <summary>Field number for the "illusion" field.</summary>
    public const int IllusionFieldNumber = 3;
    /// <summary>
    /// Read as a varint under tag 24 ((3 &lt;&lt; 3) | 0); throughout the class 0 is treated as
    /// unset.
    /// </summary>
    private uint illusion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Illusion {
      get { return illusion_; }
      set {
        illusion_ = value;
      }
    }

    /// <summary>Field number for the "illusionLv" field.</summary>
    public const int IllusionLvFieldNumber = 4;
    private uint illusionLv_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint IllusionLv {
      get { return illusionLv_; }
      set {
        illusionLv_ = value;
      }
    }

    /// <summary>Field number for the "slotUnlockMap" field.</summary>
    public const int SlotUnlockMapFieldNumber = 5;
    /// <summary>
    /// Tag 42 is field 5, length-delimited ((5 &lt;&lt; 3) | 2); each entry's bool value is a
    /// one-byte varint under tag 16.
    /// </summary>
    private static readonly pbc::MapField<int, bool>.Codec _map_slotUnlockMap_codec
        = new pbc::MapField<int, bool>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForBool(16), 42);
    private readonly pbc::MapField<int, bool> slotUnlockMap_ = new pbc::MapField<int, bool>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::MapField<int, bool> SlotUnlockMap {
      get { return slotUnlockMap_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as GoldEquipOneGradeBag);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(GoldEquipOneGradeBag other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Maps compare by key and value contents, so two maps filled in a different order can still
      // be equal.
      if (!EquipMap.Equals(other.EquipMap)) return false;
      if (!StrengthenMap.Equals(other.StrengthenMap)) return false;
      if (Illusion != other.Illusion) return false;
      if (IllusionLv != other.IllusionLv) return false;
      if (!SlotUnlockMap.Equals(other.SlotUnlockMap)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Maps are folded into the hash unconditionally, while the two uint fields are skipped at 0,
      // mirroring how WriteTo omits them.
      hash ^= EquipMap.GetHashCode();
      hash ^= StrengthenMap.GetHashCode();
      if (Illusion != 0) hash ^= Illusion.GetHashCode();
      if (IllusionLv != 0) hash ^= IllusionLv.GetHashCode();
      hash ^= SlotUnlockMap.GetHashCode();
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
      // Readers accept fields in any order, since MergeFrom switches per tag, but a fixed order
      // keeps the output for the same content repeatable.
      equipMap_.WriteTo(output, _map_equipMap_codec);
      strengthenMap_.WriteTo(output, _map_strengthenMap_codec);
      if (Illusion != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Illusion);
      }
      if (IllusionLv != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(IllusionLv);
      }
      slotUnlockMap_.WriteTo(output, _map_slotUnlockMap_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // Each map reports the full size of its entries, tags and length prefixes included, so only
      // the scalars need the explicit 1 + varint form.
      size += equipMap_.CalculateSize(_map_equipMap_codec);
      size += strengthenMap_.CalculateSize(_map_strengthenMap_codec);
      // One varint byte holds values up to 127: Illusion 127 adds 1 + 1 = 2, while 128 adds 1 + 2
      // = 3.
      if (Illusion != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Illusion);
      }
      if (IllusionLv != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IllusionLv);
      }
      size += slotUnlockMap_.CalculateSize(_map_slotUnlockMap_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(GoldEquipOneGradeBag other) {
      if (other == null) {
        return;
      }
      // The maps from other are added entry by entry onto the existing ones, while Illusion and
      // IllusionLv are overwritten only when other holds a nonzero value.
      equipMap_.Add(other.equipMap_);
      strengthenMap_.Add(other.strengthenMap_);
      if (other.Illusion != 0) {
        Illusion = other.Illusion;
      }
      if (other.IllusionLv != 0) {
        IllusionLv = other.IllusionLv;
      }
      slotUnlockMap_.Add(other.slotUnlockMap_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Ends when ReadTag returns 0, at the end of the input or of the length-limited slice this
      // message was parsed from.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          // One entry per tag occurrence: a map with three keys arrives as three separate tag-10
          // records, each handled by its own pass through this case.
          case 10: {
            equipMap_.AddEntriesFrom(input, _map_equipMap_codec);
            break;
          }
          case 18: {
            strengthenMap_.AddEntriesFrom(input, _map_strengthenMap_codec);
            break;
          }
          // A repeated tag 24 leaves the last value read in Illusion.
          case 24: {
            Illusion = input.ReadUInt32();
            break;
          }
          case 32: {
            IllusionLv = input.ReadUInt32();
            break;
          }
          case 42: {
            slotUnlockMap_.AddEntriesFrom(input, _map_slotUnlockMap_codec);
            break;
          }
        }
      }
    }

  }

}
#endregion Designer generated code
