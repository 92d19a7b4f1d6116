/*
 * Represents one stage of a championship as a protobuf message: a uint Stage number and an ordered
 * list of ChampionshipBattleInfo battles. It sits between ChampionshipInfo, which lists the
 * stages, and the battles, which hold the two teams. A Stage of 0 counts as unset, so it is not
 * written, not hashed and not taken over by MergeFrom(other). The battle list is always present
 * and may be empty. Reading dispatches on tag 8 for the stage and tag 18 for each battle, and
 * CalculateSize must cover the same fields that WriteTo emits.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ChampionshipStageInfo : pb::IMessage<ChampionshipStageInfo> {
    private static readonly pb::MessageParser<ChampionshipStageInfo> _parser = new pb::MessageParser<ChampionshipStageInfo>(() => new ChampionshipStageInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ChampionshipStageInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this type's descriptor by its fixed position in NetcmdSunReflection's message list.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[583]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipStageInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipStageInfo(ChampionshipStageInfo other) : this() {
      stage_ = other.stage_;
      // Each battle is cloned rather than shared, and each battle's Clone in turn clones its
      // teams, so the copy is independent down to team level.
      battleList_ = other.battleList_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ChampionshipStageInfo Clone() {
      return new ChampionshipStageInfo(this);
    }

    /// <summary>Field number for the "stage" field.</summary>
    public const int StageFieldNumber = 1;
    private uint stage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Stage {
      get { return stage_; }
      set {
        stage_ = value;
      }
    }

    /// <summary>Field number for the "battleList" field.</summary>
    public const int BattleListFieldNumber = 2;
    private static readonly pb::FieldCodec<global::NetCmd.ChampionshipBattleInfo> _repeated_battleList_codec
        = pb::FieldCodec.ForMessage(18, global::NetCmd.ChampionshipBattleInfo.Parser);
    private readonly pbc::RepeatedField<global::NetCmd.ChampionshipBattleInfo> battleList_ = new pbc::RepeatedField<global::NetCmd.ChampionshipBattleInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::NetCmd.ChampionshipBattleInfo> BattleList {
      get { return battleList_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ChampionshipStageInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ChampionshipStageInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Stage != other.Stage) return false;
      // Battles are compared in order, so two stages with the same Stage number but reordered
      // battles are unequal.
      if(!battleList_.Equals(other.battleList_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // A Stage of 0 is left out of the hash, just as it is left off the wire.
      if (Stage != 0) hash ^= Stage.GetHashCode();
      hash ^= battleList_.GetHashCode();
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
      if (Stage != 0) {
        // Tag 8 is field 1 as a varint. The stage number goes before the battles to keep
        // field-number order.
        output.WriteRawTag(8);
        output.WriteUInt32(Stage);
      }
      battleList_.WriteTo(output, _repeated_battleList_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Stage != 0) {
        // For example, Stage = 3 fits in one varint byte, so this adds 2 bytes including the tag.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Stage);
      }
      size += battleList_.CalculateSize(_repeated_battleList_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ChampionshipStageInfo other) {
      if (other == null) {
        return;
      }
      if (other.Stage != 0) {
        // Only a nonzero Stage overwrites, so merging can't reset it to 0.
        Stage = other.Stage;
      }
      // Battles from other are appended after this stage's own, without matching them by Index.
      battleList_.Add(other.battleList_);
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
          case 8: {
            // The last stage number read wins, and an explicit 0 on the wire does reset it.
            Stage = input.ReadUInt32();
            break;
          }
          case 18: {
            // Each tag 18 record is one battle, appended in the order read.
            battleList_.AddEntriesFrom(input, _repeated_battleList_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
