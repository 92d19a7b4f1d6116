/*
 * Holds a protobuf message of 28 numbered fields: signed and unsigned integers, strings, one
 * nested ObjProperty and two nested NewTeamHandUpInfo messages. The static Parser creates empty
 * instances, and MergeFrom(CodedInputStream) fills them tag by tag. WriteTo emits only non-default
 * fields in field-number order, and CalculateSize must measure exactly the same bytes. Tags the
 * reader does not recognise are kept in _unknownFields and written back out, so a parse-and-write
 * round trip keeps them. Clone deep-copies the nested messages, and Equals and GetHashCode compare
 * field values rather than references.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {

  #region Messages
  /// <summary>
  /// Mutable message class: every property has a public setter, and the class holds no locking, so
  /// an instance shared between threads needs outside synchronisation.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public sealed class NewTeamMemberInfo : pb::IMessage<NewTeamMemberInfo> {
    /// <summary>
    /// One shared parser whose factory lambda gives each parse a fresh empty instance, which
    /// MergeFrom(CodedInputStream) then fills.
    /// </summary>
    private static readonly pb::MessageParser<NewTeamMemberInfo> _parser = new pb::MessageParser<NewTeamMemberInfo>(() => new NewTeamMemberInfo());
    /// <summary>
    /// Stays null until a parse or merge meets a tag this class does not handle; WriteTo,
    /// CalculateSize, Equals and GetHashCode all accept the null case.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NewTeamMemberInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position in NetcmdSunReflection's message list, so that list's
      // order and this index must stay in step.
      get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[84]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewTeamMemberInfo() {
    }

    /// <summary>
    /// Copy constructor behind Clone: value fields are copied directly, and nested messages are
    /// cloned so that the copy and the source never share them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewTeamMemberInfo(NewTeamMemberInfo other) : this() {
      captain_ = other.captain_;
      // Strings are immutable, so sharing the reference is enough for a deep copy.
      playerName_ = other.playerName_;
      sex_ = other.sex_;
      job_ = other.job_;
      level_ = other.level_;
      playerMap_ = other.playerMap_;
      isdeath_ = other.isdeath_;
      isoffline_ = other.isoffline_;
      playerId_ = other.playerId_;
      hp_ = other.hp_;
      joinTime_ = other.joinTime_;
      curDMIdx_ = other.curDMIdx_;
      isAgreeDM_ = other.isAgreeDM_;
      // Each nested message is cloned when present, and a null stays null, because null means the
      // field is absent.
      objPros_ = other.objPros_ != null ? other.objPros_.Clone() : null;
      gsIdx_ = other.gsIdx_;
      prepareHandUpInfo_ = other.prepareHandUpInfo_ != null ? other.prepareHandUpInfo_.Clone() : null;
      curHandUpInfo_ = other.curHandUpInfo_ != null ? other.curHandUpInfo_.Clone() : null;
      isAgreeHandUp_ = other.isAgreeHandUp_;
      x_ = other.x_;
      y_ = other.y_;
      h_ = other.h_;
      hair_ = other.hair_;
      mServerId_ = other.mServerId_;
      scoring_ = other.scoring_;
      guildName_ = other.guildName_;
      monInvCDTime_ = other.monInvCDTime_;
      enterBloodDupTimes_ = other.enterBloodDupTimes_;
      haveBloodDupTicket_ = other.haveBloodDupTicket_;
      // Unknown fields are cloned too, so merging into the copy later does not change the source's
      // unknown-field set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NewTeamMemberInfo Clone() {
      // Goes through the copy constructor, so the result is a deep copy that compares Equal to
      // this instance.
      return new NewTeamMemberInfo(this);
    }

    /// <summary>Field number for the "Captain" field.</summary>
    public const int CaptainFieldNumber = 1;
    private int captain_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Captain {
      get { return captain_; }
      set {
        captain_ = value;
      }
    }

    /// <summary>Field number for the "PlayerName" field.</summary>
    public const int PlayerNameFieldNumber = 2;
    /// <summary>
    /// Starts as "" rather than null; an empty string is the absent value and is skipped by
    /// WriteTo, CalculateSize and GetHashCode.
    /// </summary>
    private string playerName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string PlayerName {
      get { return playerName_; }
      set {
        // A null assignment throws from CheckNotNull, which keeps the "never null" rule that
        // Length checks elsewhere rely on.
        playerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Sex" field.</summary>
    public const int SexFieldNumber = 3;
    private int sex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Sex {
      get { return sex_; }
      set {
        sex_ = value;
      }
    }

    /// <summary>Field number for the "Job" field.</summary>
    public const int JobFieldNumber = 4;
    private int job_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Job {
      get { return job_; }
      set {
        job_ = value;
      }
    }

    /// <summary>Field number for the "Level" field.</summary>
    public const int LevelFieldNumber = 5;
    private int level_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    /// <summary>Field number for the "PlayerMap" field.</summary>
    public const int PlayerMapFieldNumber = 6;
    private string playerMap_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string PlayerMap {
      get { return playerMap_; }
      set {
        playerMap_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Isdeath" field.</summary>
    public const int IsdeathFieldNumber = 7;
    private int isdeath_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Isdeath {
      get { return isdeath_; }
      set {
        isdeath_ = value;
      }
    }

    /// <summary>Field number for the "Isoffline" field.</summary>
    public const int IsofflineFieldNumber = 8;
    private int isoffline_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Isoffline {
      get { return isoffline_; }
      set {
        isoffline_ = value;
      }
    }

    /// <summary>Field number for the "PlayerId" field.</summary>
    public const int PlayerIdFieldNumber = 9;
    private string playerId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string PlayerId {
      get { return playerId_; }
      set {
        playerId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Hp" field.</summary>
    public const int HpFieldNumber = 10;
    private int hp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Hp {
      get { return hp_; }
      set {
        hp_ = value;
      }
    }

    /// <summary>Field number for the "JoinTime" field.</summary>
    public const int JoinTimeFieldNumber = 11;
    /// <summary>
    /// Unsigned field: WriteUInt32 encodes it as a plain varint, so a value is never sign-extended
    /// the way a negative int32 is.
    /// </summary>
    private uint joinTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint JoinTime {
      get { return joinTime_; }
      set {
        joinTime_ = value;
      }
    }

    /// <summary>Field number for the "CurDMIdx" field.</summary>
    public const int CurDMIdxFieldNumber = 12;
    private int curDMIdx_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CurDMIdx {
      get { return curDMIdx_; }
      set {
        curDMIdx_ = value;
      }
    }

    /// <summary>Field number for the "IsAgreeDM" field.</summary>
    public const int IsAgreeDMFieldNumber = 13;
    private int isAgreeDM_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int IsAgreeDM {
      get { return isAgreeDM_; }
      set {
        isAgreeDM_ = value;
      }
    }

    /// <summary>Field number for the "ObjPros" field.</summary>
    public const int ObjProsFieldNumber = 14;
    /// <summary>
    /// Unlike the string fields, a nested message may be null, and null is how "not present" is
    /// represented.
    /// </summary>
    private global::NetCmd.ObjProperty objPros_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::NetCmd.ObjProperty ObjPros {
      get { return objPros_; }
      set {
        // Stores the caller's instance without copying, so later changes through that reference
        // also change this message.
        objPros_ = value;
      }
    }

    /// <summary>Field number for the "GsIdx" field.</summary>
    public const int GsIdxFieldNumber = 15;
    private int gsIdx_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int GsIdx {
      get { return gsIdx_; }
      set {
        gsIdx_ = value;
      }
    }

    /// <summary>Field number for the "PrepareHandUpInfo" field.</summary>
    public const int PrepareHandUpInfoFieldNumber = 16;
    private global::NetCmd.NewTeamHandUpInfo prepareHandUpInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::NetCmd.NewTeamHandUpInfo PrepareHandUpInfo {
      get { return prepareHandUpInfo_; }
      set {
        // Setting null clears the field: WriteTo and CalculateSize then skip it, and
        // MergeFrom(other) leaves it alone.
        prepareHandUpInfo_ = value;
      }
    }

    /// <summary>Field number for the "CurHandUpInfo" field.</summary>
    public const int CurHandUpInfoFieldNumber = 17;
    private global::NetCmd.NewTeamHandUpInfo curHandUpInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::NetCmd.NewTeamHandUpInfo CurHandUpInfo {
      get { return curHandUpInfo_; }
      set {
        curHandUpInfo_ = value;
      }
    }

    /// <summary>Field number for the "IsAgreeHandUp" field.</summary>
    public const int IsAgreeHandUpFieldNumber = 18;
    private int isAgreeHandUp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int IsAgreeHandUp {
      get { return isAgreeHandUp_; }
      set {
        isAgreeHandUp_ = value;
      }
    }

    /// <summary>Field number for the "X" field.</summary>
    public const int XFieldNumber = 19;
    private int x_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int X {
      get { return x_; }
      set {
        x_ = value;
      }
    }

    /// <summary>Field number for the "Y" field.</summary>
    public const int YFieldNumber = 20;
    private int y_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Y {
      get { return y_; }
      set {
        y_ = value;
      }
    }

    /// <summary>Field number for the "H" field.</summary>
    public const int HFieldNumber = 21;
    private int h_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int H {
      get { return h_; }
      set {
        h_ = value;
      }
    }

    /// <summary>Field number for the "Hair" field.</summary>
    public const int HairFieldNumber = 22;
    private int hair_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Hair {
      get { return hair_; }
      set {
        hair_ = value;
      }
    }

    /// <summary>Field number for the "MServerId" field.</summary>
    public const int MServerIdFieldNumber = 23;
    private uint mServerId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint MServerId {
      get { return mServerId_; }
      set {
        mServerId_ = value;
      }
    }

    /// <summary>Field number for the "Scoring" field.</summary>
    public const int ScoringFieldNumber = 24;
    private uint scoring_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Scoring {
      get { return scoring_; }
      set {
        scoring_ = value;
      }
    }

    /// <summary>Field number for the "GuildName" field.</summary>
    public const int GuildNameFieldNumber = 25;
    private string guildName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string GuildName {
      get { return guildName_; }
      set {
        guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "MonInvCDTime" field.</summary>
    public const int MonInvCDTimeFieldNumber = 26;
    private uint monInvCDTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint MonInvCDTime {
      get { return monInvCDTime_; }
      set {
        monInvCDTime_ = value;
      }
    }

    /// <summary>Field number for the "EnterBloodDupTimes" field.</summary>
    public const int EnterBloodDupTimesFieldNumber = 27;
    private uint enterBloodDupTimes_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint EnterBloodDupTimes {
      get { return enterBloodDupTimes_; }
      set {
        enterBloodDupTimes_ = value;
      }
    }

    /// <summary>Field number for the "HaveBloodDupTicket" field.</summary>
    public const int HaveBloodDupTicketFieldNumber = 28;
    private uint haveBloodDupTicket_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint HaveBloodDupTicket {
      get { return haveBloodDupTicket_; }
      set {
        haveBloodDupTicket_ = value;
      }
    }

    /// <summary>
    /// Casting with "as" turns any non-NewTeamMemberInfo argument into null, which the typed
    /// overload answers with false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as NewTeamMemberInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(NewTeamMemberInfo other) {
      // Null is never equal, and the same reference is always equal without comparing any fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Scalars and strings are compared by value; string inequality here is ordinal, so case
      // differences count.
      if (Captain != other.Captain) return false;
      if (PlayerName != other.PlayerName) return false;
      if (Sex != other.Sex) return false;
      if (Job != other.Job) return false;
      if (Level != other.Level) return false;
      if (PlayerMap != other.PlayerMap) return false;
      if (Isdeath != other.Isdeath) return false;
      if (Isoffline != other.Isoffline) return false;
      if (PlayerId != other.PlayerId) return false;
      if (Hp != other.Hp) return false;
      if (JoinTime != other.JoinTime) return false;
      if (CurDMIdx != other.CurDMIdx) return false;
      if (IsAgreeDM != other.IsAgreeDM) return false;
      // object.Equals treats two nulls as equal and null against a present message as unequal, and
      // otherwise calls the nested message's own Equals.
      if (!object.Equals(ObjPros, other.ObjPros)) return false;
      if (GsIdx != other.GsIdx) return false;
      if (!object.Equals(PrepareHandUpInfo, other.PrepareHandUpInfo)) return false;
      if (!object.Equals(CurHandUpInfo, other.CurHandUpInfo)) return false;
      if (IsAgreeHandUp != other.IsAgreeHandUp) return false;
      if (X != other.X) return false;
      if (Y != other.Y) return false;
      if (H != other.H) return false;
      if (Hair != other.Hair) return false;
      if (MServerId != other.MServerId) return false;
      if (Scoring != other.Scoring) return false;
      if (GuildName != other.GuildName) return false;
      if (MonInvCDTime != other.MonInvCDTime) return false;
      if (EnterBloodDupTimes != other.EnterBloodDupTimes) return false;
      if (HaveBloodDupTicket != other.HaveBloodDupTicket) return false;
      // Unknown fields take part in equality, so two messages with identical known fields but
      // different unparsed data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default field. Default fields add nothing,
      // which keeps the hash consistent with Equals.
      int hash = 1;
      if (Captain != 0) hash ^= Captain.GetHashCode();
      // A zero or empty field is skipped, so a message whose only set value is 0 or "" hashes the
      // same as a new instance, matching Equals.
      if (PlayerName.Length != 0) hash ^= PlayerName.GetHashCode();
      if (Sex != 0) hash ^= Sex.GetHashCode();
      if (Job != 0) hash ^= Job.GetHashCode();
      if (Level != 0) hash ^= Level.GetHashCode();
      if (PlayerMap.Length != 0) hash ^= PlayerMap.GetHashCode();
      if (Isdeath != 0) hash ^= Isdeath.GetHashCode();
      if (Isoffline != 0) hash ^= Isoffline.GetHashCode();
      if (PlayerId.Length != 0) hash ^= PlayerId.GetHashCode();
      if (Hp != 0) hash ^= Hp.GetHashCode();
      if (JoinTime != 0) hash ^= JoinTime.GetHashCode();
      if (CurDMIdx != 0) hash ^= CurDMIdx.GetHashCode();
      if (IsAgreeDM != 0) hash ^= IsAgreeDM.GetHashCode();
      // Nested messages add their own content-based hash, so changing a nested value after the
      // message is placed in a hash set moves its bucket.
      if (objPros_ != null) hash ^= ObjPros.GetHashCode();
      if (GsIdx != 0) hash ^= GsIdx.GetHashCode();
      if (prepareHandUpInfo_ != null) hash ^= PrepareHandUpInfo.GetHashCode();
      if (curHandUpInfo_ != null) hash ^= CurHandUpInfo.GetHashCode();
      if (IsAgreeHandUp != 0) hash ^= IsAgreeHandUp.GetHashCode();
      if (X != 0) hash ^= X.GetHashCode();
      if (Y != 0) hash ^= Y.GetHashCode();
      if (H != 0) hash ^= H.GetHashCode();
      if (Hair != 0) hash ^= Hair.GetHashCode();
      if (MServerId != 0) hash ^= MServerId.GetHashCode();
      if (Scoring != 0) hash ^= Scoring.GetHashCode();
      if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
      if (MonInvCDTime != 0) hash ^= MonInvCDTime.GetHashCode();
      if (EnterBloodDupTimes != 0) hash ^= EnterBloodDupTimes.GetHashCode();
      if (HaveBloodDupTicket != 0) hash ^= HaveBloodDupTicket.GetHashCode();
      // Unknown data is included so the hash agrees with Equals, which also compares
      // _unknownFields.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Returns JSON text of the current field values, intended for logs and debugging rather than
      // for wire transfer.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes fields in ascending field-number order and skips default values, so a fresh instance
    /// writes nothing apart from any stored unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Captain != 0) {
        // Each raw tag is the protobuf key (field number << 3) | wire type; for example, 8 is
        // field 1 with wire type 0 (varint).
        output.WriteRawTag(8);
        output.WriteInt32(Captain);
      }
      if (PlayerName.Length != 0) {
        // 18 is (2 << 3) | 2: field 2 with the length-delimited wire type that strings use.
        output.WriteRawTag(18);
        output.WriteString(PlayerName);
      }
      if (Sex != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Sex);
      }
      if (Job != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Job);
      }
      if (Level != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(Level);
      }
      if (PlayerMap.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(PlayerMap);
      }
      if (Isdeath != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(Isdeath);
      }
      if (Isoffline != 0) {
        output.WriteRawTag(64);
        output.WriteInt32(Isoffline);
      }
      if (PlayerId.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(PlayerId);
      }
      if (Hp != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(Hp);
      }
      if (JoinTime != 0) {
        output.WriteRawTag(88);
        output.WriteUInt32(JoinTime);
      }
      if (CurDMIdx != 0) {
        output.WriteRawTag(96);
        output.WriteInt32(CurDMIdx);
      }
      if (IsAgreeDM != 0) {
        output.WriteRawTag(104);
        output.WriteInt32(IsAgreeDM);
      }
      if (objPros_ != null) {
        // 114 is (14 << 3) | 2; WriteMessage writes the nested message's length first, then its
        // bytes.
        output.WriteRawTag(114);
        output.WriteMessage(ObjPros);
      }
      if (GsIdx != 0) {
        output.WriteRawTag(120);
        output.WriteInt32(GsIdx);
      }
      if (prepareHandUpInfo_ != null) {
        // From field 16 on, the key no longer fits in one varint byte. Field 16 length-delimited
        // gives 130, which encodes as 130 & 0x7F | 0x80 = 130, then 130 >> 7 = 1, hence the two
        // bytes 130, 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(PrepareHandUpInfo);
      }
      if (curHandUpInfo_ != null) {
        output.WriteRawTag(138, 1);
        output.WriteMessage(CurHandUpInfo);
      }
      if (IsAgreeHandUp != 0) {
        // 144 is (18 << 3) | 0, written as the varint bytes 144, 1.
        output.WriteRawTag(144, 1);
        output.WriteInt32(IsAgreeHandUp);
      }
      if (X != 0) {
        output.WriteRawTag(152, 1);
        output.WriteInt32(X);
      }
      if (Y != 0) {
        output.WriteRawTag(160, 1);
        output.WriteInt32(Y);
      }
      if (H != 0) {
        output.WriteRawTag(168, 1);
        output.WriteInt32(H);
      }
      if (Hair != 0) {
        output.WriteRawTag(176, 1);
        output.WriteInt32(Hair);
      }
      if (MServerId != 0) {
        output.WriteRawTag(184, 1);
        output.WriteUInt32(MServerId);
      }
      if (Scoring != 0) {
        output.WriteRawTag(192, 1);
        output.WriteUInt32(Scoring);
      }
      if (GuildName.Length != 0) {
        output.WriteRawTag(202, 1);
        // 202 is (25 << 3) | 2, the length-delimited key for a string field.
        output.WriteString(GuildName);
      }
      if (MonInvCDTime != 0) {
        output.WriteRawTag(208, 1);
        output.WriteUInt32(MonInvCDTime);
      }
      if (EnterBloodDupTimes != 0) {
        output.WriteRawTag(216, 1);
        output.WriteUInt32(EnterBloodDupTimes);
      }
      if (HaveBloodDupTicket != 0) {
        output.WriteRawTag(224, 1);
        output.WriteUInt32(HaveBloodDupTicket);
      }
      // Unknown fields are written last, after all known fields, so data from fields this class
      // does not define survives a read and write.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Captain != 0) {
        // The constant 1 is the one-byte key used by fields 1 to 15.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Captain);
      }
      if (PlayerName.Length != 0) {
        // ComputeStringSize counts the UTF-8 bytes plus their varint length prefix; for PlayerName
        // "abc" that is 1 + 3, so 1 + 4 = 5 bytes in all.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerName);
      }
      if (Sex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Sex);
      }
      if (Job != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Job);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
      }
      if (PlayerMap.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerMap);
      }
      if (Isdeath != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Isdeath);
      }
      if (Isoffline != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Isoffline);
      }
      if (PlayerId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerId);
      }
      if (Hp != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Hp);
      }
      if (JoinTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(JoinTime);
      }
      if (CurDMIdx != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurDMIdx);
      }
      if (IsAgreeDM != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(IsAgreeDM);
      }
      if (objPros_ != null) {
        // ComputeMessageSize includes the nested message's length prefix, so an empty but non-null
        // ObjPros still costs 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ObjPros);
      }
      if (GsIdx != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(GsIdx);
      }
      if (prepareHandUpInfo_ != null) {
        // Fields 16 to 28 add 2 for the two-byte key.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PrepareHandUpInfo);
      }
      if (curHandUpInfo_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(CurHandUpInfo);
      }
      if (IsAgreeHandUp != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(IsAgreeHandUp);
      }
      if (X != 0) {
        // Negative int32 values are sign-extended to 10 varint bytes; X = -1 therefore costs 2 +
        // 10 = 12 bytes, while X = 5 costs 2 + 1 = 3.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(X);
      }
      if (Y != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Y);
      }
      if (H != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(H);
      }
      if (Hair != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Hair);
      }
      if (MServerId != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(MServerId);
      }
      if (Scoring != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Scoring);
      }
      if (GuildName.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(GuildName);
      }
      if (MonInvCDTime != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(MonInvCDTime);
      }
      if (EnterBloodDupTimes != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(EnterBloodDupTimes);
      }
      if (HaveBloodDupTicket != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(HaveBloodDupTicket);
      }
      // Unknown fields add their own stored size, which already includes their keys.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(NewTeamMemberInfo other) {
      // A null source is ignored rather than treated as an error.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite. With this.Captain = 3 and other.Captain = 0,
      // Captain stays 3, so a merge can never reset a field to zero or "".
      if (other.Captain != 0) {
        Captain = other.Captain;
      }
      if (other.PlayerName.Length != 0) {
        PlayerName = other.PlayerName;
      }
      if (other.Sex != 0) {
        Sex = other.Sex;
      }
      if (other.Job != 0) {
        Job = other.Job;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      if (other.PlayerMap.Length != 0) {
        PlayerMap = other.PlayerMap;
      }
      if (other.Isdeath != 0) {
        Isdeath = other.Isdeath;
      }
      if (other.Isoffline != 0) {
        Isoffline = other.Isoffline;
      }
      if (other.PlayerId.Length != 0) {
        PlayerId = other.PlayerId;
      }
      if (other.Hp != 0) {
        Hp = other.Hp;
      }
      if (other.JoinTime != 0) {
        JoinTime = other.JoinTime;
      }
      if (other.CurDMIdx != 0) {
        CurDMIdx = other.CurDMIdx;
      }
      if (other.IsAgreeDM != 0) {
        IsAgreeDM = other.IsAgreeDM;
      }
      // Nested messages are merged field by field rather than replaced; an empty target is created
      // first so the merge has somewhere to go.
      if (other.objPros_ != null) {
        if (objPros_ == null) {
          objPros_ = new global::NetCmd.ObjProperty();
        }
        // Goes through the getter only after objPros_ has been made non-null just above.
        ObjPros.MergeFrom(other.ObjPros);
      }
      if (other.GsIdx != 0) {
        GsIdx = other.GsIdx;
      }
      if (other.prepareHandUpInfo_ != null) {
        if (prepareHandUpInfo_ == null) {
          prepareHandUpInfo_ = new global::NetCmd.NewTeamHandUpInfo();
        }
        PrepareHandUpInfo.MergeFrom(other.PrepareHandUpInfo);
      }
      if (other.curHandUpInfo_ != null) {
        if (curHandUpInfo_ == null) {
          curHandUpInfo_ = new global::NetCmd.NewTeamHandUpInfo();
        }
        CurHandUpInfo.MergeFrom(other.CurHandUpInfo);
      }
      if (other.IsAgreeHandUp != 0) {
        IsAgreeHandUp = other.IsAgreeHandUp;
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
      if (other.Hair != 0) {
        Hair = other.Hair;
      }
      if (other.MServerId != 0) {
        MServerId = other.MServerId;
      }
      if (other.Scoring != 0) {
        Scoring = other.Scoring;
      }
      if (other.GuildName.Length != 0) {
        GuildName = other.GuildName;
      }
      if (other.MonInvCDTime != 0) {
        MonInvCDTime = other.MonInvCDTime;
      }
      if (other.EnterBloodDupTimes != 0) {
        EnterBloodDupTimes = other.EnterBloodDupTimes;
      }
      if (other.HaveBloodDupTicket != 0) {
        HaveBloodDupTicket = other.HaveBloodDupTicket;
      }
      // Unknown-field sets are combined, with the source's entries added to any this instance
      // already holds.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads until ReadTag returns 0, which marks the end of the input; fields may arrive in any
      // order, and a repeated scalar keeps its last value.
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // An unrecognised tag is stored with its value in _unknownFields instead of being
            // dropped, so WriteTo can emit it again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            // The switch matches the whole key; 8 means field 1 as a varint. The same field number
            // with another wire type falls to default and is kept as unknown.
            Captain = input.ReadInt32();
            break;
          }
          case 18: {
            // Assigns through the setter, so the string passes the same not-null check as any
            // other assignment.
            PlayerName = input.ReadString();
            break;
          }
          case 24: {
            Sex = input.ReadInt32();
            break;
          }
          case 32: {
            Job = input.ReadInt32();
            break;
          }
          case 40: {
            Level = input.ReadInt32();
            break;
          }
          case 50: {
            PlayerMap = input.ReadString();
            break;
          }
          case 56: {
            Isdeath = input.ReadInt32();
            break;
          }
          case 64: {
            Isoffline = input.ReadInt32();
            break;
          }
          case 74: {
            PlayerId = input.ReadString();
            break;
          }
          case 80: {
            Hp = input.ReadInt32();
            break;
          }
          case 88: {
            JoinTime = input.ReadUInt32();
            break;
          }
          case 96: {
            CurDMIdx = input.ReadInt32();
            break;
          }
          case 104: {
            IsAgreeDM = input.ReadInt32();
            break;
          }
          case 114: {
            // A nested message that appears more than once in the input is merged into one
            // instance, not replaced, so the existing object is reused.
            if (objPros_ == null) {
              objPros_ = new global::NetCmd.ObjProperty();
            }
            // ReadMessage reads the length prefix and fills objPros_ with only that many bytes.
            input.ReadMessage(objPros_);
            break;
          }
          case 120: {
            GsIdx = input.ReadInt32();
            break;
          }
          // ReadTag returns the decoded key, so the two wire bytes 130, 1 arrive here as the
          // single value 130 (field 16, length-delimited).
          case 130: {
            if (prepareHandUpInfo_ == null) {
              prepareHandUpInfo_ = new global::NetCmd.NewTeamHandUpInfo();
            }
            input.ReadMessage(prepareHandUpInfo_);
            break;
          }
          case 138: {
            if (curHandUpInfo_ == null) {
              curHandUpInfo_ = new global::NetCmd.NewTeamHandUpInfo();
            }
            input.ReadMessage(curHandUpInfo_);
            break;
          }
          case 144: {
            IsAgreeHandUp = input.ReadInt32();
            break;
          }
          case 152: {
            X = input.ReadInt32();
            break;
          }
          case 160: {
            Y = input.ReadInt32();
            break;
          }
          case 168: {
            H = input.ReadInt32();
            break;
          }
          case 176: {
            Hair = input.ReadInt32();
            break;
          }
          case 184: {
            MServerId = input.ReadUInt32();
            break;
          }
          case 192: {
            Scoring = input.ReadUInt32();
            break;
          }
          case 202: {
            GuildName = input.ReadString();
            break;
          }
          case 208: {
            MonInvCDTime = input.ReadUInt32();
            break;
          }
          case 216: {
            EnterBloodDupTimes = input.ReadUInt32();
            break;
          }
          // 224 is (28 << 3) | 0, the varint key of the highest field number this class defines.
          case 224: {
            HaveBloodDupTicket = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
