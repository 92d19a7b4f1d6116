/*
 * Holds a territory id and a list of TerritoryWarMonster entries as a Protocol Buffers message,
 * and converts it to bytes and back. Parsing goes through MergeFrom(CodedInputStream), which sets
 * the id, appends each list entry and keeps any tag it does not handle in _unknownFields. WriteTo
 * writes the same fields followed by those unknown bytes, and CalculateSize must count exactly the
 * bytes WriteTo writes. Equality, hashing and cloning all cover the id, the list and the unknown
 * fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  public sealed class TerritoryWarMonsterList : pb::IMessage<TerritoryWarMonsterList> {
    /// <summary>
    /// Shared parser; each parse starts from a fresh, empty instance built by this lambda.
    /// </summary>
    private static readonly pb::MessageParser<TerritoryWarMonsterList> _parser = new pb::MessageParser<TerritoryWarMonsterList>(() => new TerritoryWarMonsterList());
    /// <summary>
    /// Stays null until a tag not handled below is read or merged in, so every use checks for null
    /// first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<TerritoryWarMonsterList> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the descriptor at a fixed position in the NetcmdSunReflection list; that position
      // has to match where this message is declared there.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[363]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarMonsterList() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarMonsterList(TerritoryWarMonsterList other) : this() {
      territoryId_ = other.territoryId_;
      // RepeatedField.Clone gives the copy its own list, so adding or removing entries on one
      // instance does not change the other.
      monsterList_ = other.monsterList_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TerritoryWarMonsterList Clone() {
      return new TerritoryWarMonsterList(this);
    }

    /// <summary>Field number for the "TerritoryId" field.</summary>
    public const int TerritoryIdFieldNumber = 1;
    private uint territoryId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint TerritoryId {
      get { return territoryId_; }
      set {
        territoryId_ = value;
      }
    }

    /// <summary>Field number for the "MonsterList" field.</summary>
    public const int MonsterListFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2 (2 &lt;&lt; 3 | 2). Wire type 2 is length-delimited,
    /// which is how each nested message is framed.
    /// </summary>
    private static readonly pb::FieldCodec<global::NetCmd.TerritoryWarMonster> _repeated_monsterList_codec
        = pb::FieldCodec.ForMessage(18, global::NetCmd.TerritoryWarMonster.Parser);
    /// <summary>
    /// Read-only and never null; callers fill the list through the getter instead of replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.TerritoryWarMonster> monsterList_ = new pbc::RepeatedField<global::NetCmd.TerritoryWarMonster>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::NetCmd.TerritoryWarMonster> MonsterList {
      get { return monsterList_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as TerritoryWarMonsterList);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(TerritoryWarMonsterList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TerritoryId != other.TerritoryId) return false;
      // RepeatedField equality compares entries one by one in order, so the same monsters in a
      // different order are not equal.
      if(!monsterList_.Equals(other.monsterList_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // A zero id is left out of the hash, just as WriteTo leaves it off the wire.
      if (TerritoryId != 0) hash ^= TerritoryId.GetHashCode();
      hash ^= monsterList_.GetHashCode();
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
      // The zero default is never written, and a reader treats a missing field as 0. Tag 8 is
      // field 1 with varint wire type.
      if (TerritoryId != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(TerritoryId);
      }
      // Writes one tagged, length-prefixed record per entry; an empty list writes nothing.
      monsterList_.WriteTo(output, _repeated_monsterList_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (TerritoryId != 0) {
        // One byte for tag 8 plus the varint. For example, id 300 needs 2 varint bytes, so it
        // costs 3 bytes in all.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TerritoryId);
      }
      size += monsterList_.CalculateSize(_repeated_monsterList_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(TerritoryWarMonsterList other) {
      if (other == null) {
        return;
      }
      // A zero id in other never overwrites an id set here, so a merge cannot clear this field.
      if (other.TerritoryId != 0) {
        TerritoryId = other.TerritoryId;
      }
      // Appends instead of replacing: merging a list of 3 entries into a list of 2 gives 5, and
      // duplicates are kept.
      monsterList_.Add(other.monsterList_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags that are not handled are kept, so WriteTo can pass them on unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // If tag 8 appears more than once, the last value read wins.
            TerritoryId = input.ReadUInt32();
            break;
          }
          case 18: {
            monsterList_.AddEntriesFrom(input, _repeated_monsterList_codec);
            break;
          }
        }
      }
    }

  }

}
