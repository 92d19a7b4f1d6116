/*
 * Defines a protobuf message for a player's current roll task: seven scalar fields plus an int
 * list in field 8. Values come in through the setters or MergeFrom(CodedInputStream), and tags the
 * message does not model are kept in _unknownFields. WriteTo and CalculateSize walk the fields in
 * field-number order, skip scalars left at zero, then append the kept unknown data. Clone, Equals
 * and GetHashCode cover every field plus that unknown set.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NetCmd {

    /// <summary>请求当前的任务</summary>
    public sealed class GetRollTask : pb::IMessage<GetRollTask> {
    private static readonly pb::MessageParser<GetRollTask> _parser = new pb::MessageParser<GetRollTask>(() => new GetRollTask());
    /// <summary>
    /// Stays null until an unrecognised tag is read, which is why each use goes through a null
    /// check or an UnknownFieldSet helper.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Wire tags below are field number × 8 + wire type: field 1 as a varint gives 8, field 2 gives
    /// 16, and so on up to 56 for field 7.
    /// </summary>
    public const int PlayerIDFieldNumber = 1;
    private ulong playerID_;
    /// <summary>
    /// 玩家的uid
    /// </summary>
    public ulong PlayerID {
      get { return playerID_; }
      set {
        playerID_ = value;
      }
    }

    public const int TaskstateFieldNumber = 2;
    private int taskstate_;
    /// <summary>
    /// 任务 状态
    /// 1标识正在进行
    /// 2标识已完成
    /// </summary>
    public int Taskstate {
      get { return taskstate_; }
      set {
        taskstate_ = value;
      }
    }

    public const int TaskneedFieldNumber = 3;
    private int taskneed_;
    /// <summary>
    /// 需要完成的次数
    /// </summary>
    public int Taskneed {
      get { return taskneed_; }
      set {
        taskneed_ = value;
      }
    }

    public const int RollidFieldNumber = 4;
    private int rollid_;
    /// <summary>
    /// 副本 id
    /// </summary>
    public int Rollid {
      get { return rollid_; }
      set {
        rollid_ = value;
      }
    }

    public const int LevelidFieldNumber = 5;
    private int levelid_;
    /// <summary>
    /// 关卡具体id
    /// </summary>
    public int Levelid {
      get { return levelid_; }
      set {
        levelid_ = value;
      }
    }

    public const int TaskidFieldNumber = 6;
    private int taskid_;
    /// <summary>
    /// 任务完成什么类型 对应 RollTaskNew 类型id
    /// </summary>
    public int Taskid {
      get { return taskid_; }
      set {
        taskid_ = value;
      }
    }

    public const int TasktypeFieldNumber = 7;
    private int tasktype_;
    /// <summary>
    /// 0 当前副本 1 主线特定副本
    /// </summary>
    public int Tasktype {
      get { return tasktype_; }
      set {
        tasktype_ = value;
      }
    }

    public const int TaskoneFieldNumber = 8;
    /// <summary>
    /// Tag 66 is field 8 × 8 + 2 (length-delimited), so Taskone is written packed.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_taskone_codec
        = pb::FieldCodec.ForInt32(66);
    /// <summary>
    /// Readonly with no setter: callers edit the list in place, and only the copy constructor swaps
    /// in another instance.
    /// </summary>
    private readonly pbc::RepeatedField<int> taskone_ = new pbc::RepeatedField<int>();
    /// <summary>
    /// 完成这个任务可以获得奖券
    /// </summary>
    public pbc::RepeatedField<int> Taskone {
      get { return taskone_; }
    }

    public static pb::MessageParser<GetRollTask> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks this type up by its position, 407, in the message types of NetcmdSunReflection's
      // descriptor.
      get { return NetcmdSunReflection.Descriptor.MessageTypes[407]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public GetRollTask() {
    }

    /// <summary>
    /// Deep copy: the list and unknown fields are cloned, so editing the copy's Taskone leaves the
    /// original unchanged.
    /// </summary>
    public GetRollTask(GetRollTask other) : this() {
      playerID_ = other.playerID_;
      taskstate_ = other.taskstate_;
      taskneed_ = other.taskneed_;
      rollid_ = other.rollid_;
      levelid_ = other.levelid_;
      taskid_ = other.taskid_;
      tasktype_ = other.tasktype_;
      taskone_ = other.taskone_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public GetRollTask Clone() {
      return new GetRollTask(this);
    }

    public override bool Equals(object other) {
      return Equals(other as GetRollTask);
    }

    /// <summary>
    /// Null never matches and the same reference always does. Otherwise every scalar, the list
    /// element by element and the unknown fields must match, so messages that differ only in
    /// unparsed data are unequal.
    /// </summary>
    public bool Equals(GetRollTask other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PlayerID != other.PlayerID) return false;
      if (Taskstate != other.Taskstate) return false;
      if (Taskneed != other.Taskneed) return false;
      if (Rollid != other.Rollid) return false;
      if (Levelid != other.Levelid) return false;
      if (Taskid != other.Taskid) return false;
      if (Tasktype != other.Tasktype) return false;
      if(!taskone_.Equals(other.taskone_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs non-zero scalar hashes into a seed of 1, matching how zero fields are absent on the
    /// wire; the list hash is always mixed in, even when it is empty.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (PlayerID != 0UL) hash ^= PlayerID.GetHashCode();
      if (Taskstate != 0) hash ^= Taskstate.GetHashCode();
      if (Taskneed != 0) hash ^= Taskneed.GetHashCode();
      if (Rollid != 0) hash ^= Rollid.GetHashCode();
      if (Levelid != 0) hash ^= Levelid.GetHashCode();
      if (Taskid != 0) hash ^= Taskid.GetHashCode();
      if (Tasktype != 0) hash ^= Tasktype.GetHashCode();
      hash ^= taskone_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Zero scalars are not written, and a reader sees them as zero anyway. Example: PlayerID 5
    /// emits tag byte 8, then varint 5.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (PlayerID != 0UL) {
        output.WriteRawTag(8);
        output.WriteUInt64(PlayerID);
      }
      if (Taskstate != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Taskstate);
      }
      if (Taskneed != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Taskneed);
      }
      if (Rollid != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Rollid);
      }
      if (Levelid != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(Levelid);
      }
      if (Taskid != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(Taskid);
      }
      if (Tasktype != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(Tasktype);
      }
      taskone_.WriteTo(output, _repeated_taskone_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must agree byte for byte with WriteTo. Each set scalar costs one tag byte (every field
    /// number is below 16) plus its varint: PlayerID 300 gives 1 + 2 = 3 bytes, and a negative
    /// int32 takes 10.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (PlayerID != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(PlayerID);
      }
      if (Taskstate != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Taskstate);
      }
      if (Taskneed != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Taskneed);
      }
      if (Rollid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Rollid);
      }
      if (Levelid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Levelid);
      }
      if (Taskid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Taskid);
      }
      if (Tasktype != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Tasktype);
      }
      size += taskone_.CalculateSize(_repeated_taskone_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Non-zero scalars from other overwrite these, and zero ones leave them alone, so a merge can
    /// never reset a field to zero. List entries are appended, and a null other is ignored.
    /// </summary>
    public void MergeFrom(GetRollTask other) {
      if (other == null) {
        return;
      }
      if (other.PlayerID != 0UL) {
        PlayerID = other.PlayerID;
      }
      if (other.Taskstate != 0) {
        Taskstate = other.Taskstate;
      }
      if (other.Taskneed != 0) {
        Taskneed = other.Taskneed;
      }
      if (other.Rollid != 0) {
        Rollid = other.Rollid;
      }
      if (other.Levelid != 0) {
        Levelid = other.Levelid;
      }
      if (other.Taskid != 0) {
        Taskid = other.Taskid;
      }
      if (other.Tasktype != 0) {
        Tasktype = other.Tasktype;
      }
      taskone_.Add(other.taskone_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads until ReadTag returns 0 at end of input. A repeated scalar tag overwrites the earlier
    /// value, so the last one wins.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Kept rather than dropped, so WriteTo passes them on unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            PlayerID = input.ReadUInt64();
            break;
          }
          case 16: {
            Taskstate = input.ReadInt32();
            break;
          }
          case 24: {
            Taskneed = input.ReadInt32();
            break;
          }
          case 32: {
            Rollid = input.ReadInt32();
            break;
          }
          case 40: {
            Levelid = input.ReadInt32();
            break;
          }
          case 48: {
            Taskid = input.ReadInt32();
            break;
          }
          case 56: {
            Tasktype = input.ReadInt32();
            break;
          }
          // 66 is the packed form and 64 a single unpacked element; both append to the current
          // list.
          case 66:
          case 64: {
            taskone_.AddEntriesFrom(input, _repeated_taskone_codec);
            break;
          }
        }
      }
    }

  }

}
