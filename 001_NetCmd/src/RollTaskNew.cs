/*
 * Defines a protobuf message for one roll task entry: roll and level ids, task id, task type, an
 * int list in field 5, the needed count and the task state. Setters or MergeFrom(CodedInputStream)
 * fill it, and unknown tags are kept in _unknownFields. WriteTo and CalculateSize emit non-zero
 * scalars and the list in field-number order, then the unknown data. Same-named properties use
 * different field numbers than in GetRollTask (Taskneed is 6 here, 3 there), so the two wire
 * layouts cannot be swapped.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NetCmd {

    /// <summary>新的任务添加</summary>
    public sealed class RollTaskNew : pb::IMessage<RollTaskNew> {
    /// <summary>
    /// Shared parser whose factory builds an empty message; Parser exposes it so bytes can be
    /// parsed without first creating an instance.
    /// </summary>
    private static readonly pb::MessageParser<RollTaskNew> _parser = new pb::MessageParser<RollTaskNew>(() => new RollTaskNew());
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Tags follow field number × 8 + wire type: Rollid (1) is 8, Tasktype (4) is 32, Taskstate (7)
    /// is 56.
    /// </summary>
    public const int RollidFieldNumber = 1;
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

    public const int LevelidFieldNumber = 2;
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

    public const int TaskidFieldNumber = 3;
    private int taskid_;
    /// <summary>
    /// 任务具体id 对应客户端 道具品阶
    /// </summary>
    public int Taskid {
      get { return taskid_; }
      set {
        taskid_ = value;
      }
    }

    public const int TasktypeFieldNumber = 4;
    private int tasktype_;
    /// <summary>
    /// 任务类型 0 商店任务 1 功能任务 2 限时任务 3 进入改关需求 需要完成此类型所有任务
    /// </summary>
    public int Tasktype {
      get { return tasktype_; }
      set {
        tasktype_ = value;
      }
    }

    public const int TaskoneFieldNumber = 5;
    /// <summary>
    /// Tag 42 is field 5 × 8 + 2, so the list is written as one packed, length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_taskone_codec
        = pb::FieldCodec.ForInt32(42);
    private readonly pbc::RepeatedField<int> taskone_ = new pbc::RepeatedField<int>();
    /// <summary>
    /// 完成这个任务可以获得奖券
    /// </summary>
    public pbc::RepeatedField<int> Taskone {
      get { return taskone_; }
    }

    public const int TaskneedFieldNumber = 6;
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

    public const int TaskstateFieldNumber = 7;
    /// <summary>
    /// Under proto3 a state of 0 is never written, so a receiver cannot tell 0 from a field the
    /// sender left unset.
    /// </summary>
    private int taskstate_;
    /// <summary>
    /// 新任务状态 0 被锁 无法访问 1 可以访问 2 完成可以领奖 3 完成已领取
    /// </summary>
    public int Taskstate {
      get { return taskstate_; }
      set {
        taskstate_ = value;
      }
    }

    public static pb::MessageParser<RollTaskNew> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 408 in NetcmdSunReflection's message types, one after GetRollTask's.
      get { return NetcmdSunReflection.Descriptor.MessageTypes[408]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RollTaskNew() {
    }

    /// <summary>
    /// The list is cloned rather than shared, so the copy and the original can be edited
    /// independently.
    /// </summary>
    public RollTaskNew(RollTaskNew other) : this() {
      rollid_ = other.rollid_;
      levelid_ = other.levelid_;
      taskid_ = other.taskid_;
      tasktype_ = other.tasktype_;
      taskone_ = other.taskone_.Clone();
      taskneed_ = other.taskneed_;
      taskstate_ = other.taskstate_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public RollTaskNew Clone() {
      return new RollTaskNew(this);
    }

    public override bool Equals(object other) {
      return Equals(other as RollTaskNew);
    }

    /// <summary>
    /// Compares every field, including list order and unknown fields; a null argument gives false.
    /// </summary>
    public bool Equals(RollTaskNew other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Rollid != other.Rollid) return false;
      if (Levelid != other.Levelid) return false;
      if (Taskid != other.Taskid) return false;
      if (Tasktype != other.Tasktype) return false;
      if(!taskone_.Equals(other.taskone_)) return false;
      if (Taskneed != other.Taskneed) return false;
      if (Taskstate != other.Taskstate) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Zero scalars add nothing, so a message with Taskstate 0 hashes as if the field were absent.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (Rollid != 0) hash ^= Rollid.GetHashCode();
      if (Levelid != 0) hash ^= Levelid.GetHashCode();
      if (Taskid != 0) hash ^= Taskid.GetHashCode();
      if (Tasktype != 0) hash ^= Tasktype.GetHashCode();
      hash ^= taskone_.GetHashCode();
      if (Taskneed != 0) hash ^= Taskneed.GetHashCode();
      if (Taskstate != 0) hash ^= Taskstate.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// The list sits between Tasktype and Taskneed because output follows field numbers 4, 5, 6.
    /// Example: Rollid 2 and Taskone [1, 3] give bytes 8 2, then 42 2 1 3.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (Rollid != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Rollid);
      }
      if (Levelid != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Levelid);
      }
      if (Taskid != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Taskid);
      }
      if (Tasktype != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Tasktype);
      }
      taskone_.WriteTo(output, _repeated_taskone_codec);
      if (Taskneed != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(Taskneed);
      }
      if (Taskstate != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(Taskstate);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Mirrors WriteTo field by field. For the example Rollid 2 with Taskone [1, 3], that is 2 + 4
    /// = 6 bytes: tag, length and two one-byte varints.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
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
      if (Taskneed != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Taskneed);
      }
      if (Taskstate != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Taskstate);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Zero scalars in other do not overwrite these, and list entries are appended, so merging
    /// twice duplicates them.
    /// </summary>
    public void MergeFrom(RollTaskNew other) {
      if (other == null) {
        return;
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
      if (other.Taskneed != 0) {
        Taskneed = other.Taskneed;
      }
      if (other.Taskstate != 0) {
        Taskstate = other.Taskstate;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// The loop ends when ReadTag returns 0; cases are matched by full tag, so a known field number
    /// read with an unexpected wire type falls to default.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Stored so the bytes survive a read-then-write round trip.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Rollid = input.ReadInt32();
            break;
          }
          case 16: {
            Levelid = input.ReadInt32();
            break;
          }
          case 24: {
            Taskid = input.ReadInt32();
            break;
          }
          case 32: {
            Tasktype = input.ReadInt32();
            break;
          }
          // Accepts the packed (42) and unpacked (40) forms of field 5; either adds to the
          // existing entries rather than replacing them.
          case 42:
          case 40: {
            taskone_.AddEntriesFrom(input, _repeated_taskone_codec);
            break;
          }
          case 48: {
            Taskneed = input.ReadInt32();
            break;
          }
          case 56: {
            Taskstate = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}
