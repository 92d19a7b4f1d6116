/*
 * Defines three protobuf messages that the Google.Protobuf runtime can serialize, parse, copy,
 * compare and merge: NewTeamSampleInfo, GetNewTeamList and NewTeamAllMemberSampleNtf.
 * GetNewTeamList carries a list of NewTeamSampleInfo, and NewTeamSampleInfo carries a list of
 * NewTeamSampleMemberInfo, so writing or parsing an outer message recurses into the inner ones
 * through per-field codecs. Each class keeps WriteTo and CalculateSize in step, because a nested
 * message is written after a length prefix taken from CalculateSize. Parsing goes through the
 * static Parser, which creates an empty instance and fills it with MergeFrom(CodedInputStream).
 * Fields the parser does not recognize are kept in _unknownFields and written back out unchanged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NetCmd {
#region Messages
    /// <summary>
    /// Holds one team's summary: scalar ids and settings, a password and a name, a combat value,
    /// the member list and a member cap. Every scalar left at 0 or "" is treated as unset. It is
    /// neither written nor hashed, and it does not overwrite anything on merge.
    /// </summary>
    public sealed class NewTeamSampleInfo : pb::IMessage<NewTeamSampleInfo> {
      /// <summary>
      /// Shared by every parse; the lambda builds a fresh empty instance each time, which MergeFrom
      /// then fills from the input.
      /// </summary>
      private static readonly pb::MessageParser<NewTeamSampleInfo> _parser = new pb::MessageParser<NewTeamSampleInfo>(() => new NewTeamSampleInfo());
      /// <summary>
      /// Stays null until the parser meets a tag it has no case for, which is why the hash, size
      /// and write paths check it for null first.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pb::MessageParser<NewTeamSampleInfo> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pbr::MessageDescriptor Descriptor {
        // Looks up this message's schema by its position in the reflection descriptor's message
        // list, so that position must match where NewTeamSampleInfo sits in the descriptor.
        get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[103]; }
      }

      /// <summary>
      /// Callers holding only an IMessage reach the same static descriptor through this.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public NewTeamSampleInfo() {
      }

      /// <summary>
      /// Gives the copy its own member list and unknown-field set, so adding to the copy's Members
      /// does not change the source's list.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public NewTeamSampleInfo(NewTeamSampleInfo other) : this() {
        id_ = other.id_;
        teamTargetIdx_ = other.teamTargetIdx_;
        needLvl_ = other.needLvl_;
        isAutoJoin_ = other.isAutoJoin_;
        isGuild_ = other.isGuild_;
        pwd_ = other.pwd_;
        name_ = other.name_;
        curDMIdx_ = other.curDMIdx_;
        combat_ = other.combat_;
        members_ = other.members_.Clone();
        maxMember_ = other.maxMember_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public NewTeamSampleInfo Clone() {
        return new NewTeamSampleInfo(this);
      }

      /// <summary>Field number for the "Id" field.</summary>
      public const int IdFieldNumber = 1;
      private uint id_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public uint Id {
        get { return id_; }
        set {
          id_ = value;
        }
      }

      /// <summary>Field number for the "TeamTargetIdx" field.</summary>
      public const int TeamTargetIdxFieldNumber = 2;
      private int teamTargetIdx_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int TeamTargetIdx {
        get { return teamTargetIdx_; }
        set {
          teamTargetIdx_ = value;
        }
      }

      /// <summary>Field number for the "needLvl" field.</summary>
      public const int NeedLvlFieldNumber = 3;
      private int needLvl_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int NeedLvl {
        get { return needLvl_; }
        set {
          needLvl_ = value;
        }
      }

      /// <summary>Field number for the "is_auto_join" field.</summary>
      public const int IsAutoJoinFieldNumber = 4;
      private int isAutoJoin_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int IsAutoJoin {
        get { return isAutoJoin_; }
        set {
          isAutoJoin_ = value;
        }
      }

      /// <summary>Field number for the "is_guild" field.</summary>
      public const int IsGuildFieldNumber = 5;
      private int isGuild_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int IsGuild {
        get { return isGuild_; }
        set {
          isGuild_ = value;
        }
      }

      /// <summary>Field number for the "Pwd" field.</summary>
      public const int PwdFieldNumber = 6;
      /// <summary>
      /// Strings start as "" rather than null, so the Length checks in WriteTo, CalculateSize,
      /// GetHashCode and MergeFrom can run without null checks.
      /// </summary>
      private string pwd_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public string Pwd {
        get { return pwd_; }
        set {
          // Rejects null, which keeps the non-null rule that the Length checks rely on; to clear
          // the field, assign "".
          pwd_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
      }

      /// <summary>Field number for the "Name" field.</summary>
      public const int NameFieldNumber = 7;
      private string name_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public string Name {
        get { return name_; }
        set {
          name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
      }

      /// <summary>Field number for the "CurDMIdx" field.</summary>
      public const int CurDMIdxFieldNumber = 8;
      private int curDMIdx_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CurDMIdx {
        get { return curDMIdx_; }
        set {
          curDMIdx_ = value;
        }
      }

      /// <summary>Field number for the "Combat" field.</summary>
      public const int CombatFieldNumber = 9;
      private uint combat_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public uint Combat {
        get { return combat_; }
        set {
          combat_ = value;
        }
      }

      /// <summary>Field number for the "members" field.</summary>
      public const int MembersFieldNumber = 10;
      /// <summary>
      /// Tag 82 is field 10 shifted left three bits (80) plus wire type 2 (length-delimited), so
      /// each member is written as a tag, a length, then that member's bytes.
      /// </summary>
      private static readonly pb::FieldCodec<global::NetCmd.NewTeamSampleMemberInfo> _repeated_members_codec
          = pb::FieldCodec.ForMessage(82, global::NetCmd.NewTeamSampleMemberInfo.Parser);
      /// <summary>
      /// Read-only with no setter: callers change Members by adding or removing entries in place,
      /// and a copy or merge never replaces the list object.
      /// </summary>
      private readonly pbc::RepeatedField<global::NetCmd.NewTeamSampleMemberInfo> members_ = new pbc::RepeatedField<global::NetCmd.NewTeamSampleMemberInfo>();
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public pbc::RepeatedField<global::NetCmd.NewTeamSampleMemberInfo> Members {
        get { return members_; }
      }

      /// <summary>Field number for the "maxMember" field.</summary>
      public const int MaxMemberFieldNumber = 11;
      private int maxMember_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int MaxMember {
        get { return maxMember_; }
        set {
          maxMember_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override bool Equals(object other) {
        // A null or an object of another type fails the `as` cast and reaches the typed overload
        // as null, which returns false.
        return Equals(other as NewTeamSampleInfo);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public bool Equals(NewTeamSampleInfo other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        // Same reference short-circuits to true before any field is compared.
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (Id != other.Id) return false;
        if (TeamTargetIdx != other.TeamTargetIdx) return false;
        if (NeedLvl != other.NeedLvl) return false;
        if (IsAutoJoin != other.IsAutoJoin) return false;
        if (IsGuild != other.IsGuild) return false;
        if (Pwd != other.Pwd) return false;
        if (Name != other.Name) return false;
        if (CurDMIdx != other.CurDMIdx) return false;
        if (Combat != other.Combat) return false;
        // The member lists must hold equal elements in the same order; the same members in another
        // order make the messages unequal.
        if(!members_.Equals(other.members_)) return false;
        if (MaxMember != other.MaxMember) return false;
        // Unrecognized fields kept from parsing also take part, so two messages with the same
        // known fields can still differ here.
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override int GetHashCode() {
        // Starts at 1 and XORs in only non-default scalars, so a field set to 0 hashes the same as
        // one never set, which matches how Equals treats them. The member list is always mixed in,
        // even when it is empty.
        int hash = 1;
        if (Id != 0) hash ^= Id.GetHashCode();
        if (TeamTargetIdx != 0) hash ^= TeamTargetIdx.GetHashCode();
        if (NeedLvl != 0) hash ^= NeedLvl.GetHashCode();
        if (IsAutoJoin != 0) hash ^= IsAutoJoin.GetHashCode();
        if (IsGuild != 0) hash ^= IsGuild.GetHashCode();
        if (Pwd.Length != 0) hash ^= Pwd.GetHashCode();
        if (Name.Length != 0) hash ^= Name.GetHashCode();
        if (CurDMIdx != 0) hash ^= CurDMIdx.GetHashCode();
        if (Combat != 0) hash ^= Combat.GetHashCode();
        hash ^= members_.GetHashCode();
        if (MaxMember != 0) hash ^= MaxMember.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void WriteTo(pb::CodedOutputStream output) {
        // A scalar that is 0 or "" is skipped entirely, which is what lets a reader treat a
        // missing field as its default.
        if (Id != 0) {
          // Tag 8 is field 1 with wire type 0 (varint); the other scalar tags follow the same
          // rule: 16 is field 2, 24 is field 3, up to 88 for field 11.
          output.WriteRawTag(8);
          output.WriteUInt32(Id);
        }
        if (TeamTargetIdx != 0) {
          output.WriteRawTag(16);
          output.WriteInt32(TeamTargetIdx);
        }
        if (NeedLvl != 0) {
          output.WriteRawTag(24);
          output.WriteInt32(NeedLvl);
        }
        if (IsAutoJoin != 0) {
          output.WriteRawTag(32);
          output.WriteInt32(IsAutoJoin);
        }
        if (IsGuild != 0) {
          output.WriteRawTag(40);
          output.WriteInt32(IsGuild);
        }
        if (Pwd.Length != 0) {
          output.WriteRawTag(50);
          output.WriteString(Pwd);
        }
        if (Name.Length != 0) {
          output.WriteRawTag(58);
          output.WriteString(Name);
        }
        if (CurDMIdx != 0) {
          output.WriteRawTag(64);
          output.WriteInt32(CurDMIdx);
        }
        if (Combat != 0) {
          output.WriteRawTag(72);
          output.WriteUInt32(Combat);
        }
        // Writes nothing for an empty list; otherwise each element goes out with tag 82 in list
        // order.
        members_.WriteTo(output, _repeated_members_codec);
        if (MaxMember != 0) {
          output.WriteRawTag(88);
          output.WriteInt32(MaxMember);
        }
        // Unrecognized fields are written after all known fields, whatever order they arrived in.
        if (_unknownFields != null) {
          _unknownFields.WriteTo(output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CalculateSize() {
        // Must add up exactly the bytes WriteTo emits, because the enclosing message's length
        // prefix comes from this. If a field is added to one method and not the other, the
        // surrounding stream no longer lines up.
        int size = 0;
        if (Id != 0) {
          // The 1 is the tag byte, since field numbers up to 15 fit one tag byte. For example, Id
          // = 300 needs a 2-byte varint, so it adds 3. A negative int32 such as TeamTargetIdx = -1
          // is sign-extended to a 10-byte varint and adds 11.
          size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Id);
        }
        if (TeamTargetIdx != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(TeamTargetIdx);
        }
        if (NeedLvl != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(NeedLvl);
        }
        if (IsAutoJoin != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(IsAutoJoin);
        }
        if (IsGuild != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(IsGuild);
        }
        if (Pwd.Length != 0) {
          size += 1 + pb::CodedOutputStream.ComputeStringSize(Pwd);
        }
        if (Name.Length != 0) {
          size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
        }
        if (CurDMIdx != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurDMIdx);
        }
        if (Combat != 0) {
          size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Combat);
        }
        // Counts each member's tag, length prefix and body, and counts 0 for an empty list.
        size += members_.CalculateSize(_repeated_members_codec);
        if (MaxMember != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxMember);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(NewTeamSampleInfo other) {
        // Merging null leaves this instance unchanged instead of throwing.
        if (other == null) {
          return;
        }
        // A scalar is copied only when the source's value is non-zero, so merging cannot reset a
        // field to 0. For example, merging {Id = 0, NeedLvl = 5} into {Id = 7, NeedLvl = 1} gives
        // Id 7 and NeedLvl 5.
        if (other.Id != 0) {
          Id = other.Id;
        }
        if (other.TeamTargetIdx != 0) {
          TeamTargetIdx = other.TeamTargetIdx;
        }
        if (other.NeedLvl != 0) {
          NeedLvl = other.NeedLvl;
        }
        if (other.IsAutoJoin != 0) {
          IsAutoJoin = other.IsAutoJoin;
        }
        if (other.IsGuild != 0) {
          IsGuild = other.IsGuild;
        }
        if (other.Pwd.Length != 0) {
          Pwd = other.Pwd;
        }
        if (other.Name.Length != 0) {
          Name = other.Name;
        }
        if (other.CurDMIdx != 0) {
          CurDMIdx = other.CurDMIdx;
        }
        if (other.Combat != 0) {
          Combat = other.Combat;
        }
        // Members are appended, not replaced, so merging two messages with two members each leaves
        // four, and duplicates are kept.
        members_.Add(other.members_);
        if (other.MaxMember != 0) {
          MaxMember = other.MaxMember;
        }
        // Combines both unknown-field sets into this instance's set, which may still be null if
        // neither side had any.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        // Reads until ReadTag returns 0, the end of the input or of the current length-limited
        // message. Later values for a scalar field overwrite earlier ones.
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              // Any tag without a case is stored, not dropped. This includes a known field number
              // sent with a different wire type, which lands here because its tag value differs.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
              break;
            case 8: {
              Id = input.ReadUInt32();
              break;
            }
            case 16: {
              TeamTargetIdx = input.ReadInt32();
              break;
            }
            case 24: {
              NeedLvl = input.ReadInt32();
              break;
            }
            case 32: {
              IsAutoJoin = input.ReadInt32();
              break;
            }
            case 40: {
              IsGuild = input.ReadInt32();
              break;
            }
            case 50: {
              Pwd = input.ReadString();
              break;
            }
            case 58: {
              Name = input.ReadString();
              break;
            }
            case 64: {
              CurDMIdx = input.ReadInt32();
              break;
            }
            case 72: {
              Combat = input.ReadUInt32();
              break;
            }
            // Each tag-82 occurrence adds the parsed member entries to the list, so members split
            // across several places in the input all end up in one list.
            case 82: {
              members_.AddEntriesFrom(input, _repeated_members_codec);
              break;
            }
            case 88: {
              MaxMember = input.ReadInt32();
              break;
            }
          }
        }
      }
    }
    

    /// <summary>
    /// Carries a requested page index, a total page count, a list of team summaries and a target
    /// index. It follows the same default-skipping, merge and unknown-field rules as
    /// NewTeamSampleInfo.
    /// </summary>
    public sealed class GetNewTeamList : pb::IMessage<GetNewTeamList> {
      private static readonly pb::MessageParser<GetNewTeamList> _parser = new pb::MessageParser<GetNewTeamList>(() => new GetNewTeamList());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pb::MessageParser<GetNewTeamList> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pbr::MessageDescriptor Descriptor {
        // Position 104 in the descriptor's message list must be this type.
        get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[104]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public GetNewTeamList() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public GetNewTeamList(GetNewTeamList other) : this() {
        reqPageIdx_ = other.reqPageIdx_;
        totalTeamPage_ = other.totalTeamPage_;
        // The copy gets its own list, so changes to its TeamInfo do not touch the source's list.
        teamInfo_ = other.teamInfo_.Clone();
        targetIdx_ = other.targetIdx_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public GetNewTeamList Clone() {
        return new GetNewTeamList(this);
      }

      /// <summary>Field number for the "ReqPageIdx" field.</summary>
      public const int ReqPageIdxFieldNumber = 1;
      private int reqPageIdx_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int ReqPageIdx {
        get { return reqPageIdx_; }
        set {
          reqPageIdx_ = value;
        }
      }

      /// <summary>Field number for the "TotalTeamPage" field.</summary>
      public const int TotalTeamPageFieldNumber = 2;
      private int totalTeamPage_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int TotalTeamPage {
        get { return totalTeamPage_; }
        set {
          totalTeamPage_ = value;
        }
      }

      /// <summary>Field number for the "TeamInfo" field.</summary>
      public const int TeamInfoFieldNumber = 3;
      /// <summary>
      /// Tag 26 is field 3 with wire type 2. Each team summary is nested as a length-prefixed
      /// NewTeamSampleInfo, which is parsed with that class's own Parser.
      /// </summary>
      private static readonly pb::FieldCodec<global::NetCmd.NewTeamSampleInfo> _repeated_teamInfo_codec
          = pb::FieldCodec.ForMessage(26, global::NetCmd.NewTeamSampleInfo.Parser);
      private readonly pbc::RepeatedField<global::NetCmd.NewTeamSampleInfo> teamInfo_ = new pbc::RepeatedField<global::NetCmd.NewTeamSampleInfo>();
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public pbc::RepeatedField<global::NetCmd.NewTeamSampleInfo> TeamInfo {
        get { return teamInfo_; }
      }

      /// <summary>Field number for the "targetIdx" field.</summary>
      public const int TargetIdxFieldNumber = 4;
      private int targetIdx_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int TargetIdx {
        get { return targetIdx_; }
        set {
          targetIdx_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override bool Equals(object other) {
        return Equals(other as GetNewTeamList);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public bool Equals(GetNewTeamList other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (ReqPageIdx != other.ReqPageIdx) return false;
        if (TotalTeamPage != other.TotalTeamPage) return false;
        // The lists are compared element by element in order, and each element uses
        // NewTeamSampleInfo.Equals, including its members and unknown fields.
        if(!teamInfo_.Equals(other.teamInfo_)) return false;
        if (TargetIdx != other.TargetIdx) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override int GetHashCode() {
        int hash = 1;
        if (ReqPageIdx != 0) hash ^= ReqPageIdx.GetHashCode();
        if (TotalTeamPage != 0) hash ^= TotalTeamPage.GetHashCode();
        hash ^= teamInfo_.GetHashCode();
        if (TargetIdx != 0) hash ^= TargetIdx.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void WriteTo(pb::CodedOutputStream output) {
        if (ReqPageIdx != 0) {
          output.WriteRawTag(8);
          output.WriteInt32(ReqPageIdx);
        }
        if (TotalTeamPage != 0) {
          output.WriteRawTag(16);
          output.WriteInt32(TotalTeamPage);
        }
        // The team list is written between fields 2 and 4 so output stays in field-number order.
        // It is written even when TotalTeamPage is 0, because the list has no default check of its
        // own.
        teamInfo_.WriteTo(output, _repeated_teamInfo_codec);
        if (TargetIdx != 0) {
          output.WriteRawTag(32);
          output.WriteInt32(TargetIdx);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CalculateSize() {
        int size = 0;
        if (ReqPageIdx != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(ReqPageIdx);
        }
        if (TotalTeamPage != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(TotalTeamPage);
        }
        // Each team's size comes from that team's CalculateSize, including its nested member list.
        size += teamInfo_.CalculateSize(_repeated_teamInfo_codec);
        if (TargetIdx != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(TargetIdx);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(GetNewTeamList other) {
        if (other == null) {
          return;
        }
        if (other.ReqPageIdx != 0) {
          ReqPageIdx = other.ReqPageIdx;
        }
        if (other.TotalTeamPage != 0) {
          TotalTeamPage = other.TotalTeamPage;
        }
        // Teams are appended, so merging two pages into one instance joins their team lists rather
        // than keeping only the later page.
        teamInfo_.Add(other.teamInfo_);
        if (other.TargetIdx != 0) {
          TargetIdx = other.TargetIdx;
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        // Fields 1, 2 and 4 are varints, with tags 8, 16 and 32. Field 3 is the only
        // length-delimited case here.
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
              break;
            case 8: {
              ReqPageIdx = input.ReadInt32();
              break;
            }
            case 16: {
              TotalTeamPage = input.ReadInt32();
              break;
            }
            // Each team entry is parsed into a new NewTeamSampleInfo and appended to the list.
            case 26: {
              teamInfo_.AddEntriesFrom(input, _repeated_teamInfo_codec);
              break;
            }
            case 32: {
              TargetIdx = input.ReadInt32();
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Pairs an integer NtfType with a list of NewTeamInfo entries. Serialization, equality and
    /// merging follow the same rules as the other two messages.
    /// </summary>
    public sealed class NewTeamAllMemberSampleNtf : pb::IMessage<NewTeamAllMemberSampleNtf> {
      private static readonly pb::MessageParser<NewTeamAllMemberSampleNtf> _parser = new pb::MessageParser<NewTeamAllMemberSampleNtf>(() => new NewTeamAllMemberSampleNtf());
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pb::MessageParser<NewTeamAllMemberSampleNtf> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pbr::MessageDescriptor Descriptor {
        // Position 105 in the descriptor's message list must be this type.
        get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[105]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public NewTeamAllMemberSampleNtf() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public NewTeamAllMemberSampleNtf(NewTeamAllMemberSampleNtf other) : this() {
        ntfType_ = other.ntfType_;
        teamInfo_ = other.teamInfo_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public NewTeamAllMemberSampleNtf Clone() {
        return new NewTeamAllMemberSampleNtf(this);
      }

      /// <summary>Field number for the "NtfType" field.</summary>
      public const int NtfTypeFieldNumber = 1;
      private int ntfType_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int NtfType {
        get { return ntfType_; }
        set {
          ntfType_ = value;
        }
      }

      /// <summary>Field number for the "TeamInfo" field.</summary>
      public const int TeamInfoFieldNumber = 2;
      /// <summary>
      /// Tag 18 is field 2 with wire type 2, so each NewTeamInfo entry is nested as a
      /// length-prefixed message read by that type's Parser.
      /// </summary>
      private static readonly pb::FieldCodec<global::NetCmd.NewTeamInfo> _repeated_teamInfo_codec
          = pb::FieldCodec.ForMessage(18, global::NetCmd.NewTeamInfo.Parser);
      private readonly pbc::RepeatedField<global::NetCmd.NewTeamInfo> teamInfo_ = new pbc::RepeatedField<global::NetCmd.NewTeamInfo>();
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public pbc::RepeatedField<global::NetCmd.NewTeamInfo> TeamInfo {
        get { return teamInfo_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override bool Equals(object other) {
        return Equals(other as NewTeamAllMemberSampleNtf);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public bool Equals(NewTeamAllMemberSampleNtf other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (NtfType != other.NtfType) return false;
        // NtfType is checked first, then the list is compared in order, and a list holding the
        // same entries in another order is unequal.
        if(!teamInfo_.Equals(other.teamInfo_)) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override int GetHashCode() {
        int hash = 1;
        if (NtfType != 0) hash ^= NtfType.GetHashCode();
        hash ^= teamInfo_.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void WriteTo(pb::CodedOutputStream output) {
        if (NtfType != 0) {
          output.WriteRawTag(8);
          output.WriteInt32(NtfType);
        }
        // An NtfType of 0 is not written, but the team list still is. So a message with only teams
        // encodes as tag-18 entries alone, and a reader sees NtfType as 0.
        teamInfo_.WriteTo(output, _repeated_teamInfo_codec);
        if (_unknownFields != null) {
          _unknownFields.WriteTo(output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CalculateSize() {
        int size = 0;
        if (NtfType != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(NtfType);
        }
        size += teamInfo_.CalculateSize(_repeated_teamInfo_codec);
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(NewTeamAllMemberSampleNtf other) {
        if (other == null) {
          return;
        }
        if (other.NtfType != 0) {
          NtfType = other.NtfType;
        }
        // New entries are appended after the existing ones, and NtfType changes only if the
        // source's value is non-zero.
        teamInfo_.Add(other.teamInfo_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              // Unknown tags are kept so this message can pass through fields it does not define
              // and write them back out.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
              break;
            case 8: {
              NtfType = input.ReadInt32();
              break;
            }
            // Each tag-18 occurrence parses one or more entries and adds them to the end of
            // TeamInfo.
            case 18: {
              teamInfo_.AddEntriesFrom(input, _repeated_teamInfo_codec);
              break;
            }
          }
        }
      }
    }
    #endregion
}
