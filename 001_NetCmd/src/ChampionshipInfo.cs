/*
 * Wraps a championship as a protobuf message whose only field is a repeated list of
 * ChampionshipStageInfo entries, and each of those lists its battles. The StageList reference
 * itself can't be replaced, but its contents can be added to or removed freely. Parsing, merging
 * and cloning all work on that same RepeatedField. Encoding writes each stage as its own
 * length-delimited record under tag 10, and decoding appends every such record in wire order. An
 * empty list writes nothing, and unrecognised fields are kept in _unknownFields and written out
 * after the stages.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ChampionshipInfo : pb::IMessage<ChampionshipInfo> {
    private static readonly pb::MessageParser<ChampionshipInfo> _parser = new pb::MessageParser<ChampionshipInfo>(() => new ChampionshipInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChampionshipInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this type's descriptor by its fixed position in NetcmdSunReflection's message list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[584]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipInfo(ChampionshipInfo other) : this() {
      // RepeatedField.Clone also clones each stage message, so the copy's stages can be edited
      // without touching the original.
      stageList_ = other.stageList_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipInfo Clone() {
      return new ChampionshipInfo(this);
    }

    /// <summary>Field number for the "stageList" field.</summary>
    public const int StageListFieldNumber = 1;
    private static readonly pb::FieldCodec<global::NetCmd.ChampionshipStageInfo> _repeated_stageList_codec
        = pb::FieldCodec.ForMessage(10, global::NetCmd.ChampionshipStageInfo.Parser);
    /// <summary>
    /// The list is readonly and never null, so an absent list simply shows up as empty.
    /// </summary>
    private readonly pbc::RepeatedField<global::NetCmd.ChampionshipStageInfo> stageList_ = new pbc::RepeatedField<global::NetCmd.ChampionshipStageInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::NetCmd.ChampionshipStageInfo> StageList {
      get { return stageList_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ChampionshipInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChampionshipInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField.Equals compares the count and then each stage in order, so the same stages
      // in a different order are unequal.
      if(!stageList_.Equals(other.stageList_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= stageList_.GetHashCode();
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
      // Writes one tag plus a length-prefixed record per stage, and writes nothing when the list
      // is empty.
      stageList_.WriteTo(output, _repeated_stageList_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      // Must stay in step with WriteTo: the codec adds up the tag, length prefix and body size of
      // every stage.
      size += stageList_.CalculateSize(_repeated_stageList_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ChampionshipInfo other) {
      if (other == null) {
        return;
      }
      // Appends other's stages after the existing ones; no stages are matched up or removed as
      // duplicates by their Stage value.
      stageList_.Add(other.stageList_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // Each tag 10 record carries one stage and is appended in the order read, so stages
            // spread across the input all accumulate.
            stageList_.AddEntriesFrom(input, _repeated_stageList_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
