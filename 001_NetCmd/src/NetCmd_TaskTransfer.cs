/*
 * Defines four protobuf messages for task traffic. TaskTransfer and FulfilTask each carry a task
 * ID with one other number, TaskOpt wraps a nested PerTask with an operation code, and
 * UpdateTaskTarget carries task, subtask, type, value and result numbers. Each message works the
 * same way: the static parser creates an empty instance, and MergeFrom(CodedInputStream) fills it
 * tag by tag. WriteTo and CalculateSize emit only fields that are non-zero or non-null, so default
 * values never reach the wire. Tags the reader has no case for are kept in _unknownFields and
 * written back out, and Equals and GetHashCode both take them into account.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// Message with two int32 fields, TaskType as field 1 and TaskID as field 2. An instance is
  /// mutable and can be reused through the MergeFrom overloads.
  /// </summary>
  public sealed class TaskTransfer : pb::IMessage<TaskTransfer> {
    /// <summary>
    /// A single parser is shared by all callers. Its factory returns a fresh empty TaskTransfer,
    /// which the parser then fills, so callers can read from bytes or streams without building an
    /// instance first.
    /// </summary>
    private static readonly pb::MessageParser<TaskTransfer> _parser = new pb::MessageParser<TaskTransfer>(() => new TaskTransfer());
    /// <summary>
    /// Stays null until the first unrecognised tag is read or merged in, which is why every method
    /// below checks it for null before use.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<TaskTransfer> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is fetched by position 76 in the shared descriptor's message list, not by
      // name, so this index and that list's order have to agree for reflection and JSON output to
      // describe the right type.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[76]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TaskTransfer() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TaskTransfer(TaskTransfer other) : this() {
      // The integers are copied by value, and the unknown-field set goes through
      // UnknownFieldSet.Clone instead of sharing the same reference.
      taskType_ = other.taskType_;
      taskID_ = other.taskID_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TaskTransfer Clone() {
      return new TaskTransfer(this);
    }

    /// <summary>Field number for the "TaskType" field.</summary>
    public const int TaskTypeFieldNumber = 1;
    /// <summary>
    /// Zero is the default and counts as unset: WriteTo skips it, CalculateSize ignores it, and
    /// MergeFrom never copies it over an existing value.
    /// </summary>
    private int taskType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int TaskType {
      get { return taskType_; }
      set {
        taskType_ = value;
      }
    }

    /// <summary>Field number for the "TaskID" field.</summary>
    public const int TaskIDFieldNumber = 2;
    private int taskID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int TaskID {
      get { return taskID_; }
      set {
        taskID_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as TaskTransfer);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(TaskTransfer other) {
      // A null argument, including one from a failed cast in the object overload, compares
      // unequal. The reference check is a shortcut before comparing fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TaskType != other.TaskType) return false;
      if (TaskID != other.TaskID) return false;
      // This two-argument call resolves to the static object.Equals, so two null unknown-field
      // sets count as equal. A message that carried an unrecognised tag never equals one that did
      // not, even if TaskType and TaskID match.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-zero fields, which keeps equal messages at equal hashes.
      // Because XOR is used, TaskType 5 with TaskID 5 gives 1 ^ 5 ^ 5 = 1, the same hash as an
      // empty message.
      int hash = 1;
      if (TaskType != 0) hash ^= TaskType.GetHashCode();
      if (TaskID != 0) hash ^= TaskID.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Renders the message as JSON text through the library's diagnostic formatter.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each field is a one-byte key followed by a varint. The key is the field number shifted
      // left three bits plus wire type 0, so field 1 gives 8 and field 2 gives 16. For example,
      // TaskType 3 is written as the bytes 08 03.
      if (TaskType != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(TaskType);
      }
      if (TaskID != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(TaskID);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones, so data this type could not interpret
        // is passed on unchanged.
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (TaskType != 0) {
        // The 1 is the key byte, and ComputeInt32Size adds the varint length. TaskType 300 needs
        // two bytes, for a total of 3. A negative int32 is sign-extended and always takes ten
        // bytes, for a total of 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TaskType);
      }
      if (TaskID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TaskID);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // This total has to match the bytes WriteTo produces. A field added to one of the two
      // methods has to be added to the other in the same way.
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(TaskTransfer other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite. Merging a source whose TaskID is 0 leaves the current
      // TaskID in place, so a merge can never reset a field to zero.
      if (other.TaskType != 0) {
        TaskType = other.TaskType;
      }
      if (other.TaskID != 0) {
        TaskID = other.TaskID;
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. Fields may arrive in any
      // order, and if a tag repeats, the later value overwrites the earlier one.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag without a case goes here. That includes a known field number sent with
            // another wire type, such as key 10 for field 1, which is kept as an unknown field
            // rather than read as TaskType.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            TaskType = input.ReadInt32();
            break;
          }
          case 16: {
            TaskID = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Message holding an optional nested PerTask as field 1 and an int32 Opt as field 2.
  /// </summary>
  public sealed class TaskOpt : pb::IMessage<TaskOpt> {
    private static readonly pb::MessageParser<TaskOpt> _parser = new pb::MessageParser<TaskOpt>(() => new TaskOpt());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<TaskOpt> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[77]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TaskOpt() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TaskOpt(TaskOpt other) : this() {
      // The nested PerTask is cloned when present, so the copy does not share that object. A null
      // stays null.
      curTask_ = other.curTask_ != null ? other.curTask_.Clone() : null;
      opt_ = other.opt_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TaskOpt Clone() {
      return new TaskOpt(this);
    }

    /// <summary>Field number for the "curTask" field.</summary>
    public const int CurTaskFieldNumber = 1;
    /// <summary>
    /// Null means the nested message is absent. Unlike the integer fields, a non-null PerTask
    /// counts as present even when all its own fields are default, and it is then written as an
    /// empty nested message.
    /// </summary>
    private global::NetCmd.PerTask curTask_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::NetCmd.PerTask CurTask {
      get { return curTask_; }
      set {
        curTask_ = value;
      }
    }

    /// <summary>Field number for the "opt" field.</summary>
    public const int OptFieldNumber = 2;
    private int opt_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Opt {
      get { return opt_; }
      set {
        opt_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as TaskOpt);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(TaskOpt other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals covers null on either side and otherwise defers to PerTask's own Equals, so
      // nested messages are compared by content.
      if (!object.Equals(CurTask, other.CurTask)) return false;
      if (Opt != other.Opt) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // The backing field is tested for null before CurTask.GetHashCode is called, so an absent
      // nested message adds nothing to the hash.
      if (curTask_ != null) hash ^= CurTask.GetHashCode();
      if (Opt != 0) hash ^= Opt.GetHashCode();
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
      if (curTask_ != null) {
        // Key 10 is field 1 with wire type 2, length-delimited (1 << 3 | 2). WriteMessage writes
        // the nested message's byte length and then its bytes.
        output.WriteRawTag(10);
        output.WriteMessage(CurTask);
      }
      if (Opt != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Opt);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (curTask_ != null) {
        // ComputeMessageSize already includes the nested length prefix and the nested body, so the
        // added 1 covers only the key byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CurTask);
      }
      if (Opt != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Opt);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(TaskOpt other) {
      if (other == null) {
        return;
      }
      // A present source message is merged into the existing PerTask rather than replacing it, and
      // an empty one is created first if needed. PerTask fields that the source leaves at their
      // defaults therefore survive.
      if (other.curTask_ != null) {
        if (curTask_ == null) {
          curTask_ = new global::NetCmd.PerTask();
        }
        CurTask.MergeFrom(other.CurTask);
      }
      // The same non-zero rule as the integer fields elsewhere: Opt 0 in the source keeps the
      // current Opt.
      if (other.Opt != 0) {
        Opt = other.Opt;
      }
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
            // Reading follows the same merge rule. If field 1 appears twice in the input, the
            // second occurrence is merged into the PerTask built from the first instead of
            // replacing it.
            if (curTask_ == null) {
              curTask_ = new global::NetCmd.PerTask();
            }
            input.ReadMessage(curTask_);
            break;
          }
          case 16: {
            // Key 16 is field 2 as a varint, matching the key WriteTo uses for Opt.
            Opt = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 任务完成信息
  /// </summary>
  public sealed class FulfilTask : pb::IMessage<FulfilTask> {
    /// <summary>
    /// Shared parser whose factory yields an empty FulfilTask for the parser to fill.
    /// </summary>
    private static readonly pb::MessageParser<FulfilTask> _parser = new pb::MessageParser<FulfilTask>(() => new FulfilTask());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<FulfilTask> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Position 78 in the shared descriptor's message list supplies this type's reflection data.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[78]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public FulfilTask() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public FulfilTask(FulfilTask other) : this() {
      taskID_ = other.taskID_;
      // Both fields are value types and are copied directly. Only the unknown-field set needs a
      // clone.
      result_ = other.result_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public FulfilTask Clone() {
      return new FulfilTask(this);
    }

    /// <summary>Field number for the "TaskID" field.</summary>
    public const int TaskIDFieldNumber = 1;
    private int taskID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int TaskID {
      get { return taskID_; }
      set {
        taskID_ = value;
      }
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 2;
    /// <summary>
    /// Unsigned, so it is written with WriteUInt32. A value above int.MaxValue still takes at most
    /// five bytes, whereas a negative int32 field takes ten.
    /// </summary>
    private uint result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as FulfilTask);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(FulfilTask other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TaskID != other.TaskID) return false;
      if (Result != other.Result) return false;
      // Matching TaskID and Result are not enough: the unknown-field sets must also be equal, with
      // two nulls counting as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (TaskID != 0) hash ^= TaskID.GetHashCode();
      // Zero Result is skipped, so a message with only TaskID set hashes as 1 ^ TaskID.
      if (Result != 0) hash ^= Result.GetHashCode();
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
      if (TaskID != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(TaskID);
      }
      // Result 0 is never written, so a reader cannot tell an explicit 0 from a missing field.
      // Both decode as 0.
      if (Result != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Result);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (TaskID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TaskID);
      }
      if (Result != 0) {
        // ComputeUInt32Size gives the unsigned varint length, for example 1 byte for 100 and 5
        // bytes for 4000000000, each plus the key byte.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Result);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(FulfilTask other) {
      if (other == null) {
        return;
      }
      if (other.TaskID != 0) {
        TaskID = other.TaskID;
      }
      // A zero Result in the source cannot clear a non-zero Result already stored here.
      if (other.Result != 0) {
        Result = other.Result;
      }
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
            TaskID = input.ReadInt32();
            break;
          }
          case 16: {
            // Field 2 is read as unsigned, matching how WriteTo writes it. Reading it as int32
            // would give a different value above int.MaxValue.
            Result = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// 任务更新
  /// </summary>
  public sealed class UpdateTaskTarget : pb::IMessage<UpdateTaskTarget> {
    /// <summary>
    /// Shared parser whose factory yields an empty UpdateTaskTarget for the parser to fill.
    /// </summary>
    private static readonly pb::MessageParser<UpdateTaskTarget> _parser = new pb::MessageParser<UpdateTaskTarget>(() => new UpdateTaskTarget());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<UpdateTaskTarget> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Position 79 in the shared descriptor's message list supplies this type's reflection data.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[79]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public UpdateTaskTarget() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public UpdateTaskTarget(UpdateTaskTarget other) : this() {
      taskID_ = other.taskID_;
      subTaskID_ = other.subTaskID_;
      type_ = other.type_;
      value_ = other.value_;
      result_ = other.result_;
      // All five fields are copied by value, and the unknown-field set is cloned rather than
      // shared.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public UpdateTaskTarget Clone() {
      return new UpdateTaskTarget(this);
    }

    /// <summary>Field number for the "TaskID" field.</summary>
    public const int TaskIDFieldNumber = 1;
    private int taskID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int TaskID {
      get { return taskID_; }
      set {
        taskID_ = value;
      }
    }

    /// <summary>Field number for the "SubTaskID" field.</summary>
    public const int SubTaskIDFieldNumber = 2;
    private int subTaskID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int SubTaskID {
      get { return subTaskID_; }
      set {
        subTaskID_ = value;
      }
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 3;
    /// <summary>
    /// Like the other ints here, 0 is both the default and the value treated as absent when
    /// writing, hashing and merging.
    /// </summary>
    private int type_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "value" field.</summary>
    public const int ValueFieldNumber = 4;
    private int value_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Value {
      get { return value_; }
      set {
        value_ = value;
      }
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 5;
    /// <summary>
    /// The only unsigned field in this message, so it alone uses the UInt32 write, size and read
    /// calls.
    /// </summary>
    private uint result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as UpdateTaskTarget);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(UpdateTaskTarget other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (TaskID != other.TaskID) return false;
      if (SubTaskID != other.SubTaskID) return false;
      if (Type != other.Type) return false;
      if (Value != other.Value) return false;
      if (Result != other.Result) return false;
      // Fields are compared in declaration order, and the first mismatch returns false before the
      // unknown fields are checked.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Each non-zero field is XORed into a start value of 1. Equal non-zero values in two fields
      // cancel, so TaskID 7 with Value 7 and nothing else hashes to 1.
      int hash = 1;
      if (TaskID != 0) hash ^= TaskID.GetHashCode();
      if (SubTaskID != 0) hash ^= SubTaskID.GetHashCode();
      if (Type != 0) hash ^= Type.GetHashCode();
      if (Value != 0) hash ^= Value.GetHashCode();
      if (Result != 0) hash ^= Result.GetHashCode();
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
      if (TaskID != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(TaskID);
      }
      if (SubTaskID != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(SubTaskID);
      }
      if (Type != 0) {
        // Keys 24, 32 and 40 are fields 3, 4 and 5 with wire type 0, each the field number times
        // eight.
        output.WriteRawTag(24);
        output.WriteInt32(Type);
      }
      if (Value != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Value);
      }
      if (Result != 0) {
        output.WriteRawTag(40);
        // Result 0 is skipped like the other fields, so a stored zero result is not sent at all.
        output.WriteUInt32(Result);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Sums a key byte plus varint length for each non-zero field. For example, TaskID 1 and
      // Value 200 give (1 + 1) + (1 + 2) = 5 bytes.
      int size = 0;
      if (TaskID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TaskID);
      }
      if (SubTaskID != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SubTaskID);
      }
      if (Type != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
      }
      if (Value != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Value);
      }
      if (Result != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Result);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(UpdateTaskTarget other) {
      if (other == null) {
        return;
      }
      // Fields are merged one at a time, and zero values in the source are ignored. The result can
      // therefore combine, say, this message's SubTaskID with the source's TaskID.
      if (other.TaskID != 0) {
        TaskID = other.TaskID;
      }
      if (other.SubTaskID != 0) {
        SubTaskID = other.SubTaskID;
      }
      if (other.Type != 0) {
        Type = other.Type;
      }
      if (other.Value != 0) {
        Value = other.Value;
      }
      if (other.Result != 0) {
        Result = other.Result;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Loops until ReadTag returns 0 at the end of input. Order on the wire does not matter, and
      // for a repeated key the last value read is kept.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognised tags, including known field numbers sent with an unexpected wire type,
            // are stored as unknown fields so that WriteTo can emit them again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            TaskID = input.ReadInt32();
            break;
          }
          case 16: {
            SubTaskID = input.ReadInt32();
            break;
          }
          case 24: {
            Type = input.ReadInt32();
            break;
          }
          case 32: {
            Value = input.ReadInt32();
            break;
          }
          case 40: {
            // Result is read as unsigned to match the way WriteTo writes it.
            Result = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
