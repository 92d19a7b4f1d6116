/*
 * Holds one player's relation entry as a protobuf message of fourteen scalar fields: a 64-bit
 * player id, two strings, seven unsigned and four signed 32-bit numbers. Bytes come in through
 * Parser and MergeFrom(CodedInputStream) and go out through CalculateSize and WriteTo, which must
 * agree byte for byte and which both omit every field left at zero or empty. Tags this class does
 * not know are parked in _unknownFields and re-emitted, so a parse-then-write round trip keeps
 * them. RelationUpdate embeds an instance of this class and merges into it.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  /// <summary>
  ///	st好友数据
  /// </summary>
  public sealed partial class RelationData : pb::IMessage<RelationData> {
    /// <summary>
    /// Null until an unrecognised tag is parsed or a merge brings one in; WriteTo, CalculateSize
    /// and GetHashCode each test for null, and the static UnknownFieldSet helpers accept it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Extension point called by both constructors; if no other part of this partial class
    /// implements it, the call has no effect.
    /// </summary>
    partial void OnConstruction();

    public RelationData() {
      OnConstruction();
    }

    /// <summary>
    /// Copies each field directly, since the values are numbers or immutable strings; only the
    /// unknown-field set is cloned, so the two messages do not share it.
    /// </summary>
    public RelationData(RelationData other) : this() {
      playerID_ = other.playerID_;
      playerName_ = other.playerName_;
      level_ = other.level_;
      job_ = other.job_;
      onLine_ = other.onLine_;
      onLineTime_ = other.onLineTime_;
      guildName_ = other.guildName_;
      sex_ = other.sex_;
      strhead_ = other.strhead_;
      strheadframe_ = other.strheadframe_;
      sendTitleId_ = other.sendTitleId_;
      sendScoring_ = other.sendScoring_;
      frindTime_ = other.frindTime_;
      hair_ = other.hair_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public RelationData Clone() {
      return new RelationData(this);
    }

    /// <summary>Field number for the "PlayerID" field.</summary>
    public const int PlayerIDFieldNumber = 1;
    /// <summary>
    /// Encoded as a plain int64 varint: a small positive id such as 300 takes two bytes, while a
    /// negative id would take ten.
    /// </summary>
    private long playerID_;
    /// <summary>
    ///玩家ID
    /// </summary>
    public long PlayerID {
      get { return playerID_; }
      set {
        playerID_ = value;
      }
    }

    /// <summary>Field number for the "PlayerName" field.</summary>
    public const int PlayerNameFieldNumber = 2;
    private string playerName_ = "";
    /// <summary>
    ///玩家名字
    /// </summary>
    public string PlayerName {
      get { return playerName_; }
      set {
        // Throws on null, keeping PlayerName non-null so every .Length check below is safe; the
        // empty string is the unset value and is never written.
        playerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Level" field.</summary>
    public const int LevelFieldNumber = 3;
    /// <summary>
    /// The uint fields use the unsigned varint form: values up to 127 take one byte and the
    /// largest, 4294967295, takes five, never the ten bytes a negative int32 needs.
    /// </summary>
    private uint level_;
    /// <summary>
    ///玩家等级
    /// </summary>
    public uint Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    /// <summary>Field number for the "Job" field.</summary>
    public const int JobFieldNumber = 4;
    private uint job_;
    /// <summary>
    ///玩家职业
    /// </summary>
    public uint Job {
      get { return job_; }
      set {
        job_ = value;
      }
    }

    /// <summary>Field number for the "OnLine" field.</summary>
    public const int OnLineFieldNumber = 5;
    private uint onLine_;
    /// <summary>
    ///是否离线
    /// </summary>
    public uint OnLine {
      get { return onLine_; }
      set {
        onLine_ = value;
      }
    }

    /// <summary>Field number for the "OnLineTime" field.</summary>
    public const int OnLineTimeFieldNumber = 6;
    private uint onLineTime_;
    /// <summary>
    ///下线时间
    /// </summary>
    public uint OnLineTime {
      get { return onLineTime_; }
      set {
        onLineTime_ = value;
      }
    }

    /// <summary>Field number for the "GuildName" field.</summary>
    public const int GuildNameFieldNumber = 7;
    private string guildName_ = "";
    /// <summary>
    ///公会名字
    /// </summary>
    public string GuildName {
      get { return guildName_; }
      set {
        // Same null rule as PlayerName; WriteTo and MergeFrom treat an empty GuildName as absent.
        guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Sex" field.</summary>
    public const int SexFieldNumber = 8;
    private uint sex_;
    /// <summary>
    ///性别
    /// </summary>
    public uint Sex {
      get { return sex_; }
      set {
        sex_ = value;
      }
    }

    /// <summary>Field number for the "Strhead" field.</summary>
    public const int StrheadFieldNumber = 9;
    private uint strhead_;
    /// <summary>
    ///头像
    /// </summary>
    public uint Strhead {
      get { return strhead_; }
      set {
        strhead_ = value;
      }
    }

    /// <summary>Field number for the "Strheadframe" field.</summary>
    public const int StrheadframeFieldNumber = 10;
    private uint strheadframe_;
    /// <summary>
    ///头像框
    /// </summary>
    public uint Strheadframe {
      get { return strheadframe_; }
      set {
        strheadframe_ = value;
      }
    }

    /// <summary>Field number for the "sendTitleId" field.</summary>
    public const int SendTitleIdFieldNumber = 11;
    /// <summary>
    /// From here on the fields are signed int32, so a negative value such as -1 is sign-extended
    /// and costs ten bytes after its tag, in both WriteTo and CalculateSize.
    /// </summary>
    private int sendTitleId_;
    /// <summary>
    ///称谓ID
    /// </summary>
    public int SendTitleId {
      get { return sendTitleId_; }
      set {
        sendTitleId_ = value;
      }
    }

    /// <summary>Field number for the "SendScoring" field.</summary>
    public const int SendScoringFieldNumber = 12;
    private int sendScoring_;
    /// <summary>
    ///竞技积分
    /// </summary>
    public int SendScoring {
      get { return sendScoring_; }
      set {
        sendScoring_ = value;
      }
    }

    /// <summary>Field number for the "FrindTime" field.</summary>
    public const int FrindTimeFieldNumber = 13;
    private int frindTime_;
    /// <summary>
    ///好友赠送体力次数
    /// </summary>
    public int FrindTime {
      get { return frindTime_; }
      set {
        frindTime_ = value;
      }
    }

    /// <summary>Field number for the "hair" field.</summary>
    public const int HairFieldNumber = 14;
    private int hair_;
    /// <summary>
    ///发色
    /// </summary>
    public int Hair {
      get { return hair_; }
      set {
        hair_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as RelationData);
    }

    /// <summary>
    /// Tests fields in field-number order and returns false at the first difference; strings
    /// compare by value, and a null other, or an object of another type passed through
    /// Equals(object), gives false.
    /// </summary>
    public bool Equals(RelationData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PlayerID != other.PlayerID) return false;
      if (PlayerName != other.PlayerName) return false;
      if (Level != other.Level) return false;
      if (Job != other.Job) return false;
      if (OnLine != other.OnLine) return false;
      if (OnLineTime != other.OnLineTime) return false;
      if (GuildName != other.GuildName) return false;
      if (Sex != other.Sex) return false;
      if (Strhead != other.Strhead) return false;
      if (Strheadframe != other.Strheadframe) return false;
      if (SendTitleId != other.SendTitleId) return false;
      if (SendScoring != other.SendScoring) return false;
      if (FrindTime != other.FrindTime) return false;
      if (Hair != other.Hair) return false;
      // True only if both unknown-field sets are null or compare equal, so two entries with
      // identical known fields but different unparsed extras are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs the hashes of the non-default fields onto a seed of 1, leaving out exactly what WriteTo
    /// omits, so objects that compare equal get the same hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (PlayerID != 0L) hash ^= PlayerID.GetHashCode();
      if (PlayerName.Length != 0) hash ^= PlayerName.GetHashCode();
      if (Level != 0) hash ^= Level.GetHashCode();
      if (Job != 0) hash ^= Job.GetHashCode();
      if (OnLine != 0) hash ^= OnLine.GetHashCode();
      if (OnLineTime != 0) hash ^= OnLineTime.GetHashCode();
      if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
      if (Sex != 0) hash ^= Sex.GetHashCode();
      if (Strhead != 0) hash ^= Strhead.GetHashCode();
      if (Strheadframe != 0) hash ^= Strheadframe.GetHashCode();
      if (SendTitleId != 0) hash ^= SendTitleId.GetHashCode();
      if (SendScoring != 0) hash ^= SendScoring.GetHashCode();
      if (FrindTime != 0) hash ^= FrindTime.GetHashCode();
      if (Hair != 0) hash ^= Hair.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Emits fields in field-number order as tag then value, with tag = (field number &lt;&lt; 3) |
    /// wire type: PlayerID is (1 &lt;&lt; 3) | 0 = 8, PlayerName (2 &lt;&lt; 3) | 2 = 18, GuildName
    /// (7 &lt;&lt; 3) | 2 = 58 and Hair (14 &lt;&lt; 3) | 0 = 112. Known fields precede the unknown
    /// ones.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (PlayerID != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(PlayerID);
      }
      if (PlayerName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(PlayerName);
      }
      if (Level != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Level);
      }
      if (Job != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(Job);
      }
      if (OnLine != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(OnLine);
      }
      if (OnLineTime != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(OnLineTime);
      }
      if (GuildName.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(GuildName);
      }
      if (Sex != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(Sex);
      }
      if (Strhead != 0) {
        output.WriteRawTag(72);
        output.WriteUInt32(Strhead);
      }
      if (Strheadframe != 0) {
        output.WriteRawTag(80);
        output.WriteUInt32(Strheadframe);
      }
      if (SendTitleId != 0) {
        output.WriteRawTag(88);
        output.WriteInt32(SendTitleId);
      }
      if (SendScoring != 0) {
        output.WriteRawTag(96);
        output.WriteInt32(SendScoring);
      }
      if (FrindTime != 0) {
        output.WriteRawTag(104);
        output.WriteInt32(FrindTime);
      }
      if (Hair != 0) {
        output.WriteRawTag(112);
        output.WriteInt32(Hair);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must return exactly what WriteTo writes. Every tag fits one byte because field numbers run
    /// only to 14 and 14 &lt;&lt; 3 = 112 is below 128. For example, PlayerID 300 with PlayerName
    /// "ab" gives (1 + 2) + (1 + 1 + 2) = 7 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (PlayerID != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayerID);
      }
      if (PlayerName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerName);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Level);
      }
      if (Job != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Job);
      }
      if (OnLine != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(OnLine);
      }
      if (OnLineTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(OnLineTime);
      }
      if (GuildName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildName);
      }
      if (Sex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Sex);
      }
      if (Strhead != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Strhead);
      }
      if (Strheadframe != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Strheadframe);
      }
      if (SendTitleId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SendTitleId);
      }
      if (SendScoring != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SendScoring);
      }
      if (FrindTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(FrindTime);
      }
      if (Hair != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Hair);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Overwrites a field only when other holds a non-default value, so merging never clears data:
    /// Level 30 here merged with Level 0 keeps 30, while a non-zero Level in other replaces it.
    /// Unknown fields from both sides are combined, and a null other is ignored.
    /// </summary>
    public void MergeFrom(RelationData other) {
      if (other == null) {
        return;
      }
      if (other.PlayerID != 0L) {
        PlayerID = other.PlayerID;
      }
      if (other.PlayerName.Length != 0) {
        PlayerName = other.PlayerName;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      if (other.Job != 0) {
        Job = other.Job;
      }
      if (other.OnLine != 0) {
        OnLine = other.OnLine;
      }
      if (other.OnLineTime != 0) {
        OnLineTime = other.OnLineTime;
      }
      if (other.GuildName.Length != 0) {
        GuildName = other.GuildName;
      }
      if (other.Sex != 0) {
        Sex = other.Sex;
      }
      if (other.Strhead != 0) {
        Strhead = other.Strhead;
      }
      if (other.Strheadframe != 0) {
        Strheadframe = other.Strheadframe;
      }
      if (other.SendTitleId != 0) {
        SendTitleId = other.SendTitleId;
      }
      if (other.SendScoring != 0) {
        SendScoring = other.SendScoring;
      }
      if (other.FrindTime != 0) {
        FrindTime = other.FrindTime;
      }
      if (other.Hair != 0) {
        Hair = other.Hair;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Loops until ReadTag yields 0, marking the end of the stream, or of the enclosing length
    /// limit when called through ReadMessage. Each recognised tag overwrites its field, so the last
    /// occurrence wins; anything else, including a known number with another wire type, is kept in
    /// _unknownFields.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            PlayerID = input.ReadInt64();
            break;
          }
          case 18: {
            PlayerName = input.ReadString();
            break;
          }
          case 24: {
            Level = input.ReadUInt32();
            break;
          }
          case 32: {
            Job = input.ReadUInt32();
            break;
          }
          case 40: {
            OnLine = input.ReadUInt32();
            break;
          }
          case 48: {
            OnLineTime = input.ReadUInt32();
            break;
          }
          case 58: {
            GuildName = input.ReadString();
            break;
          }
          case 64: {
            Sex = input.ReadUInt32();
            break;
          }
          case 72: {
            Strhead = input.ReadUInt32();
            break;
          }
          case 80: {
            Strheadframe = input.ReadUInt32();
            break;
          }
          case 88: {
            SendTitleId = input.ReadInt32();
            break;
          }
          case 96: {
            SendScoring = input.ReadInt32();
            break;
          }
          case 104: {
            FrindTime = input.ReadInt32();
            break;
          }
          case 112: {
            Hair = input.ReadInt32();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Static parser shared by all callers; its factory returns a new, empty RelationData for each
    /// parse.
    /// </summary>
    private static readonly pb::MessageParser<RelationData> _parser = new pb::MessageParser<RelationData>(() => new RelationData());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RelationData> Parser { get { return _parser; } }

    /// <summary>
    /// Finds the descriptor by position in NetcmdSunReflection.Descriptor.MessageTypes, so this
    /// index has to track the order of message types there.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[190]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

  }

  #endregion

}
