#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  /// Carries a single int32, TaskID, under field number 1. All per-instance state is taskID_ plus
  /// the unknown-field set.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class CloseDialog : pb::IMessage<CloseDialog> {
    /// <summary>
    /// Shared parser whose factory lambda creates an empty instance; parsing then fills that
    /// instance through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<CloseDialog> _parser = new pb::MessageParser<CloseDialog>(() => new CloseDialog());
    /// <summary>
    /// Holds wire fields whose tags this class does not handle. It stays null until the first such
    /// field arrives, which is why each use either checks for null or goes through the
    /// UnknownFieldSet static helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<CloseDialog> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Reads entry 80 of the shared descriptor's message list. The index must match this
      // message's position there, or reflection and JSON formatting would describe the wrong type.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[80]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public CloseDialog() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public CloseDialog(CloseDialog other) : this() {
      // Value fields copy directly.
      taskID_ = other.taskID_;
      // The unknown-field set is cloned rather than shared, so merging into the copy later cannot
      // alter the original.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public CloseDialog Clone() {
      return new CloseDialog(this);
    }

    /// <summary>
    /// Field number 1 combined with wire type 0 (varint) gives tag 8, the value hard-coded in
    /// WriteTo and MergeFrom. Changing the number means changing both tags.
    /// </summary>
    public const int TaskIDFieldNumber = 1;
    private int taskID_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int TaskID {
      get { return taskID_; }
      set {
        // Any int32 is accepted, including 0. Because 0 is the default, it is never written to the
        // wire.
        taskID_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as CloseDialog);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(CloseDialog other) {
      // A null argument, including one produced by the failed cast in Equals(object), is never
      // equal.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // After the field matches, the unknown sets are compared with object.Equals. A message
      // carrying unrecognised fields therefore differs from one that lacks them, even when TaskID
      // matches, while two null sets compare equal.
      if (TaskID != other.TaskID) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default values. An instance with TaskID 0 and no unknown
      // fields hashes to 1, as every such instance must, since Equals treats them as equal.
      int hash = 1;
      if (TaskID != 0) hash ^= TaskID.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Produces a JSON-style diagnostic string for logs and debugging, not a wire encoding.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Skipped when TaskID is 0, so the default costs no bytes. A reader that never sees tag 8
      // leaves TaskID at 0 anyway.
      if (TaskID != 0) {
        // Tag 8 is (1 << 3) | 0: field 1 with the varint wire type.
        output.WriteRawTag(8);
        output.WriteInt32(TaskID);
      }
      // Unknown fields are appended after the known ones, so re-encoding keeps data this class
      // could not interpret.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (TaskID != 0) {
        // One tag byte plus the varint length of the value. For example, TaskID 5 gives 1 + 1 = 2
        // bytes. A negative value such as -1 is sign-extended to 10 bytes, giving 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TaskID);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(CloseDialog other) {
      // A null source is treated as nothing to merge, not as an error.
      if (other == null) {
        return;
      }
      // Only a non-zero TaskID overwrites the current value, so a merge can never reset the field
      // back to 0.
      if (other.TaskID != 0) {
        TaskID = other.TaskID;
      }
      // The helper returns the set to keep, which may be a new instance or null, so its result
      // must be assigned back.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads tags until ReadTag returns 0 at the end of the input. If tag 8 appears twice, the
      // later value overwrites the earlier one.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag other than 8, including field 1 sent with another wire type, is stored as an
            // unknown field instead of failing the parse.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            TaskID = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Same shape as CloseDialog, but the single int32 is Result. Tag 8, default skipping, merging
  /// and hashing follow the same rules.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class ReflashDailyTaskAwardFactor : pb::IMessage<ReflashDailyTaskAwardFactor> {
    private static readonly pb::MessageParser<ReflashDailyTaskAwardFactor> _parser = new pb::MessageParser<ReflashDailyTaskAwardFactor>(() => new ReflashDailyTaskAwardFactor());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ReflashDailyTaskAwardFactor> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Uses entry 81 of the same shared descriptor list, which must match this message's position
      // there.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[81]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ReflashDailyTaskAwardFactor() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ReflashDailyTaskAwardFactor(ReflashDailyTaskAwardFactor other) : this() {
      result_ = other.result_;
      // Cloning the unknown set keeps the copy independent of the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ReflashDailyTaskAwardFactor Clone() {
      return new ReflashDailyTaskAwardFactor(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    private int result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Result {
      get { return result_; }
      set {
        // A Result of 0 and an absent field look identical on the wire, and a receiver reads both
        // as 0.
        result_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ReflashDailyTaskAwardFactor);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ReflashDailyTaskAwardFactor other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Result is compared first. Unknown fields then decide equality exactly as in CloseDialog.
      if (Result != other.Result) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Skipping 0 keeps the hash consistent with Equals for default instances.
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
      // Omitted when 0, so an all-default message encodes to zero bytes unless unknown fields are
      // present.
      if (Result != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Result);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Result != 0) {
        // For example, Result 300 needs two varint bytes, giving 1 + 2 = 3. Result 100 fits in one
        // byte, giving 2.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ReflashDailyTaskAwardFactor other) {
      if (other == null) {
        return;
      }
      // A zero Result in the source never overwrites a non-zero value here.
      if (other.Result != 0) {
        Result = other.Result;
      }
      // Reassignment is required because the helper may return a different set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop ends when ReadTag returns 0. A repeated tag 8 keeps the last value read.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are kept rather than rejected, so later encodings still carry
            // them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Result = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  ///手动发起组队回来服务器服组队成功信息
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class NewTeamHandUpInfo : pb::IMessage<NewTeamHandUpInfo> {
    /// <summary>
    /// Holds an int32 Opt (field 1, tag 8) and a string MapCode (field 2, tag 18). The same
    /// default-skipping rules apply to both fields.
    /// </summary>
    private static readonly pb::MessageParser<NewTeamHandUpInfo> _parser = new pb::MessageParser<NewTeamHandUpInfo>(() => new NewTeamHandUpInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<NewTeamHandUpInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[82]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamHandUpInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamHandUpInfo(NewTeamHandUpInfo other) : this() {
      opt_ = other.opt_;
      // Strings are immutable, so sharing the reference leaves no mutable state between copy and
      // source.
      mapCode_ = other.mapCode_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public NewTeamHandUpInfo Clone() {
      return new NewTeamHandUpInfo(this);
    }

    /// <summary>Field number for the "opt" field.</summary>
    public const int OptFieldNumber = 1;
    /// <summary>
    /// Only a value of 0 is left off the wire.
    /// </summary>
    private int opt_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Opt {
      get { return opt_; }
      set {
        opt_ = value;
      }
    }

    /// <summary>Field number for the "MapCode" field.</summary>
    public const int MapCodeFieldNumber = 2;
    /// <summary>
    /// Starts as an empty string rather than null, so the Length checks in WriteTo, CalculateSize,
    /// GetHashCode and MergeFrom never dereference null.
    /// </summary>
    private string mapCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string MapCode {
      get { return mapCode_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, preserving the non-null invariant the
        // other members rely on. To clear the field, assign an empty string.
        mapCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as NewTeamHandUpInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(NewTeamHandUpInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Opt != other.Opt) return false;
      // String inequality here compares contents ordinally, so separately built strings with the
      // same characters are equal.
      if (MapCode != other.MapCode) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Opt != 0) hash ^= Opt.GetHashCode();
      // An empty MapCode is skipped, matching the treatment of the empty default in Equals.
      if (MapCode.Length != 0) hash ^= MapCode.GetHashCode();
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
      if (Opt != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Opt);
      }
      // Empty strings are omitted exactly like zero integers.
      if (MapCode.Length != 0) {
        // Tag 18 is (2 << 3) | 2: field 2 with the length-delimited wire type. The string follows
        // as a varint byte count and its UTF-8 bytes.
        output.WriteRawTag(18);
        output.WriteString(MapCode);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Opt != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Opt);
      }
      if (MapCode.Length != 0) {
        // Counts the length prefix plus the UTF-8 byte count, not the character count. For
        // example, a three-character ASCII code gives 1 + (1 + 3) = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MapCode);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(NewTeamHandUpInfo other) {
      if (other == null) {
        return;
      }
      // Opt follows the non-zero-only merge rule.
      if (other.Opt != 0) {
        Opt = other.Opt;
      }
      // Only a non-empty MapCode replaces the current one, so a merge cannot blank it.
      if (other.MapCode.Length != 0) {
        MapCode = other.MapCode;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Fields may arrive in any order. Each case assigns through the property, so a string read
      // here also passes the setter's null check.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Opt = input.ReadInt32();
            break;
          }
          // Tag 18 is the only encoding accepted for MapCode; any other wire type for field 2
          // lands in the unknown fields.
          case 18: {
            MapCode = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  ///信息在库里有所改变
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class TeamMemberInfoChange : pb::IMessage<TeamMemberInfoChange> {
    /// <summary>
    /// Twelve fields numbered 1 through 12, mixing uint32, uint64, int32 and one string. Each one
    /// follows the same skip-when-default rule for writing, sizing, hashing and merging.
    /// </summary>
    private static readonly pb::MessageParser<TeamMemberInfoChange> _parser = new pb::MessageParser<TeamMemberInfoChange>(() => new TeamMemberInfoChange());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<TeamMemberInfoChange> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[83]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TeamMemberInfoChange() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TeamMemberInfoChange(TeamMemberInfoChange other) : this() {
      // The copy lists all twelve fields. A field added to the class must also be added here, in
      // Equals, GetHashCode, WriteTo, CalculateSize and both MergeFrom methods, or it will be
      // silently dropped.
      teamid_ = other.teamid_;
      playerId_ = other.playerId_;
      job_ = other.job_;
      level_ = other.level_;
      mapName_ = other.mapName_;
      isdeath_ = other.isdeath_;
      hp_ = other.hp_;
      x_ = other.x_;
      y_ = other.y_;
      h_ = other.h_;
      scoring_ = other.scoring_;
      monInvCDTime_ = other.monInvCDTime_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public TeamMemberInfoChange Clone() {
      return new TeamMemberInfoChange(this);
    }

    /// <summary>Field number for the "teamid" field.</summary>
    public const int TeamidFieldNumber = 1;
    /// <summary>
    /// Unsigned, so it is written with WriteUInt32 and never takes the 10-byte encoding that
    /// negative int32 values take.
    /// </summary>
    private uint teamid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Teamid {
      get { return teamid_; }
      set {
        teamid_ = value;
      }
    }

    /// <summary>Field number for the "playerId" field.</summary>
    public const int PlayerIdFieldNumber = 2;
    /// <summary>
    /// The only 64-bit field. Large values can need up to 10 varint bytes after its tag of 16.
    /// </summary>
    private ulong playerId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ulong PlayerId {
      get { return playerId_; }
      set {
        playerId_ = value;
      }
    }

    /// <summary>Field number for the "job" field.</summary>
    public const int JobFieldNumber = 3;
    private int job_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Job {
      get { return job_; }
      set {
        job_ = value;
      }
    }

    /// <summary>Field number for the "level" field.</summary>
    public const int LevelFieldNumber = 4;
    private int level_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    /// <summary>Field number for the "mapName" field.</summary>
    public const int MapNameFieldNumber = 5;
    /// <summary>
    /// Empty by default and never null, for the same reasons as MapCode in NewTeamHandUpInfo.
    /// </summary>
    private string mapName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string MapName {
      get { return mapName_; }
      set {
        // Rejects null with ArgumentNullException. Use an empty string for no value.
        mapName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "isdeath" field.</summary>
    public const int IsdeathFieldNumber = 6;
    /// <summary>
    /// Stored as int32, so any integer is accepted. Only 0 is left off the wire.
    /// </summary>
    private int isdeath_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Isdeath {
      get { return isdeath_; }
      set {
        isdeath_ = value;
      }
    }

    /// <summary>Field number for the "hp" field.</summary>
    public const int HpFieldNumber = 7;
    /// <summary>
    /// The int32 type permits negative values. Each negative value costs 10 bytes plus the tag when
    /// written.
    /// </summary>
    private int hp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Hp {
      get { return hp_; }
      set {
        hp_ = value;
      }
    }

    /// <summary>Field number for the "x" field.</summary>
    public const int XFieldNumber = 8;
    private int x_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int X {
      get { return x_; }
      set {
        x_ = value;
      }
    }

    /// <summary>Field number for the "y" field.</summary>
    public const int YFieldNumber = 9;
    private int y_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Y {
      get { return y_; }
      set {
        y_ = value;
      }
    }

    /// <summary>Field number for the "h" field.</summary>
    public const int HFieldNumber = 10;
    private int h_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int H {
      get { return h_; }
      set {
        h_ = value;
      }
    }

    /// <summary>Field number for the "scoring" field.</summary>
    public const int ScoringFieldNumber = 11;
    /// <summary>
    /// Unsigned like Teamid, using the uint32 varint encoding under tag 88.
    /// </summary>
    private uint scoring_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Scoring {
      get { return scoring_; }
      set {
        scoring_ = value;
      }
    }

    /// <summary>Field number for the "monInvCDTime" field.</summary>
    public const int MonInvCDTimeFieldNumber = 12;
    /// <summary>
    /// Field 12 is still below 16, so its tag, (12 &lt;&lt; 3) | 0 = 96, fits in one byte like the
    /// rest.
    /// </summary>
    private uint monInvCDTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint MonInvCDTime {
      get { return monInvCDTime_; }
      set {
        monInvCDTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as TeamMemberInfoChange);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(TeamMemberInfoChange other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in field-number order, and the first mismatch returns false.
      if (Teamid != other.Teamid) return false;
      if (PlayerId != other.PlayerId) return false;
      if (Job != other.Job) return false;
      if (Level != other.Level) return false;
      if (MapName != other.MapName) return false;
      if (Isdeath != other.Isdeath) return false;
      if (Hp != other.Hp) return false;
      if (X != other.X) return false;
      if (Y != other.Y) return false;
      if (H != other.H) return false;
      if (Scoring != other.Scoring) return false;
      if (MonInvCDTime != other.MonInvCDTime) return false;
      // Unknown fields are compared last, so identical known values with different unrecognised
      // data are still unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (Teamid != 0) hash ^= Teamid.GetHashCode();
      // The 0UL literal matches the ulong type of PlayerId. The zero test keeps default instances
      // hashing to 1.
      if (PlayerId != 0UL) hash ^= PlayerId.GetHashCode();
      if (Job != 0) hash ^= Job.GetHashCode();
      if (Level != 0) hash ^= Level.GetHashCode();
      if (MapName.Length != 0) hash ^= MapName.GetHashCode();
      if (Isdeath != 0) hash ^= Isdeath.GetHashCode();
      if (Hp != 0) hash ^= Hp.GetHashCode();
      if (X != 0) hash ^= X.GetHashCode();
      if (Y != 0) hash ^= Y.GetHashCode();
      if (H != 0) hash ^= H.GetHashCode();
      if (Scoring != 0) hash ^= Scoring.GetHashCode();
      if (MonInvCDTime != 0) hash ^= MonInvCDTime.GetHashCode();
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
      // Fields are written in ascending field-number order, so equal messages with no unknown
      // fields encode to identical bytes.
      if (Teamid != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Teamid);
      }
      if (PlayerId != 0UL) {
        output.WriteRawTag(16);
        output.WriteUInt64(PlayerId);
      }
      if (Job != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Job);
      }
      if (Level != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Level);
      }
      if (MapName.Length != 0) {
        // Tag 42 is (5 << 3) | 2, the length-delimited wire type that strings need.
        output.WriteRawTag(42);
        output.WriteString(MapName);
      }
      if (Isdeath != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(Isdeath);
      }
      if (Hp != 0) {
        output.WriteRawTag(56);
        // For example, Hp -5 is sign-extended and written as 10 varint bytes.
        output.WriteInt32(Hp);
      }
      if (X != 0) {
        output.WriteRawTag(64);
        output.WriteInt32(X);
      }
      if (Y != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(Y);
      }
      if (H != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(H);
      }
      if (Scoring != 0) {
        output.WriteRawTag(88);
        output.WriteUInt32(Scoring);
      }
      if (MonInvCDTime != 0) {
        output.WriteRawTag(96);
        output.WriteUInt32(MonInvCDTime);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (Teamid != 0) {
        // Each tag counts as one byte because all field numbers are below 16. A field numbered 16
        // or higher would need two tag bytes here and in WriteTo.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Teamid);
      }
      if (PlayerId != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(PlayerId);
      }
      if (Job != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Job);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
      }
      if (MapName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MapName);
      }
      if (Isdeath != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Isdeath);
      }
      if (Hp != 0) {
        // Continuing the Hp -5 example: 1 + 10 = 11 bytes, which matches what WriteTo emits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Hp);
      }
      if (X != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(X);
      }
      if (Y != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Y);
      }
      if (H != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(H);
      }
      if (Scoring != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Scoring);
      }
      if (MonInvCDTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MonInvCDTime);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(TeamMemberInfoChange other) {
      if (other == null) {
        return;
      }
      // Each non-default value in the source overwrites this instance's value. For example,
      // merging a source with Hp 0 into an instance with Hp 100 leaves 100, so a partial update
      // can never clear a field.
      if (other.Teamid != 0) {
        Teamid = other.Teamid;
      }
      if (other.PlayerId != 0UL) {
        PlayerId = other.PlayerId;
      }
      if (other.Job != 0) {
        Job = other.Job;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      if (other.MapName.Length != 0) {
        // An empty MapName in the source leaves the current name unchanged.
        MapName = other.MapName;
      }
      if (other.Isdeath != 0) {
        Isdeath = other.Isdeath;
      }
      if (other.Hp != 0) {
        Hp = other.Hp;
      }
      if (other.X != 0) {
        X = other.X;
      }
      if (other.Y != 0) {
        Y = other.Y;
      }
      if (other.H != 0) {
        H = other.H;
      }
      if (other.Scoring != 0) {
        Scoring = other.Scoring;
      }
      if (other.MonInvCDTime != 0) {
        MonInvCDTime = other.MonInvCDTime;
      }
      // The result must be reassigned because the helper may return a new set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Tags 8 through 96 step by 8 and are all varints except 42, the length-delimited MapName. A
      // repeated tag keeps the last value read.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unmatched tags, such as a field number above 12 or a known field with an unexpected
            // wire type, are preserved here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Teamid = input.ReadUInt32();
            break;
          }
          case 16: {
            PlayerId = input.ReadUInt64();
            break;
          }
          case 24: {
            Job = input.ReadInt32();
            break;
          }
          case 32: {
            Level = input.ReadInt32();
            break;
          }
          case 42: {
            // Assigning through MapName reapplies the null check on the decoded string.
            MapName = input.ReadString();
            break;
          }
          case 48: {
            Isdeath = input.ReadInt32();
            break;
          }
          case 56: {
            Hp = input.ReadInt32();
            break;
          }
          case 64: {
            X = input.ReadInt32();
            break;
          }
          case 72: {
            Y = input.ReadInt32();
            break;
          }
          case 80: {
            H = input.ReadInt32();
            break;
          }
          case 88: {
            Scoring = input.ReadUInt32();
            break;
          }
          case 96: {
            // This is the last known tag. Anything after it in the input is still consumed by the
            // loop until ReadTag returns 0.
            MonInvCDTime = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
