/*
 * Holds one record of eighteen scalar fields (signed and unsigned ints and strings) as a
 * Google.Protobuf message under proto3 rules: a field left at zero or the empty string is skipped
 * on output and never overwrites anything on merge. WriteTo and CalculateSize must agree field by
 * field, because Google.Protobuf's byte-array serialization allocates from CalculateSize before
 * WriteTo fills the buffer. Parsing goes through the static Parser, which creates an empty
 * instance and hands it to MergeFrom(CodedInputStream). There each wire tag selects a property
 * setter, and any unmatched tag lands in _unknownFields. Unknown fields are then carried through
 * cloning, equality, hashing, merging and re-serialization.
 */
using System;
using Google.Protobuf;
namespace NetCmd
{
    public sealed class GeneralRankItem : Google.Protobuf.IMessage<GeneralRankItem>, Google.Protobuf.IMessage, System.IEquatable<GeneralRankItem>, Google.Protobuf.IDeepCloneable<GeneralRankItem> {
        /// <summary>
        /// String fields start as the empty string, not null, and every string setter goes through
        /// CheckNotNull, which throws ArgumentNullException on null. The Length checks in
        /// GetHashCode, WriteTo, CalculateSize and MergeFrom rely on this, because they never test
        /// for null.
        /// </summary>
        private string k1_ = "";
        /// <summary>
        /// Field number 7 with the length-delimited wire type 2 gives wire tag (7 &lt;&lt; 3) | 2 =
        /// 58, which WriteTo emits and the parse loop matches.
        /// </summary>
        public const int K1FieldNumber = 7;
        public string K1 {
            get {
                return k1_;
            }
            set {
                k1_ = Google.Protobuf.ProtoPreconditions.CheckNotNull<string>(value, "value");
            }
        }

        private string k2_ = "";
        public const int K2FieldNumber = 8;
        public string K2 {
            get {
                return k2_;
            }
            set {
                k2_ = Google.Protobuf.ProtoPreconditions.CheckNotNull<string>(value, "value");
            }
        }

        private string k3_ = "";
        public const int K3FieldNumber = 9;
        public string K3 {
            get {
                return k3_;
            }
            set {
                k3_ = Google.Protobuf.ProtoPreconditions.CheckNotNull<string>(value, "value");
            }
        }

        private string update_ = "";
        /// <summary>
        /// Tag (10 &lt;&lt; 3) | 2 = 82; every field numbered 1 to 15 fits its tag in a single
        /// byte.
        /// </summary>
        public const int UpdateFieldNumber = 10;
        public string Update {
            get {
                return update_;
            }
            set {
                update_ = Google.Protobuf.ProtoPreconditions.CheckNotNull<string>(value, "value");
            }
        }

        /// <summary>
        /// The numeric fields below have no initializer, so they start at 0. That is the proto3
        /// default, which WriteTo omits and MergeFrom never copies.
        /// </summary>
        public const int NoFieldNumber = 1;
        private int no_;

        public const int NameFieldNumber = 2;
        private string name_ = "";

        public const int JobFieldNumber = 3;
        private int job_;

        public const int LevelFieldNumber = 4;
        private int level_;

        public const int SexFieldNumber = 5;
        private int sex_;

        public const int GuildNameFieldNumber = 6;
        private string guildName_ = "";

        public const int UidFieldNumber = 11;
        private string uid_ = "";
        
        public const int BelikeFieldNumber = 12;
        private uint belike_;
        
        public const int HairFieldNumber = 13;
        private uint hair_;
        
        public const int GuildMemNumFieldNumber = 14;
        private int guildMemNum_;
        
        public const int ScoringFieldNumber = 15;
        private string scoring_ = "";
        
        /// <summary>
        /// ServerId is the first field numbered above 15. Its tag (16 &lt;&lt; 3) | 0 = 128 no
        /// longer fits one varint byte and is written as the two bytes 128, 1; fields 17 and 18
        /// behave the same way.
        /// </summary>
        public const int ServerIdFieldNumber = 16;
        private uint serverId_;
        
        public const int TeamCaptainNameFieldNumber = 17;
        private string teamCaptainName_ = "";
        
        public const int TeamNameFieldNumber = 18;
        private string teamName_ = "";

        /// <summary>
        /// A single static parser shared by all callers. Its factory lambda makes a fresh empty
        /// instance for each parse, and MergeFrom(CodedInputStream) then fills that instance.
        /// </summary>
        private readonly static Google.Protobuf.MessageParser<GeneralRankItem> _parser = new Google.Protobuf.MessageParser<GeneralRankItem>(() => new GeneralRankItem());

        /// <summary>
        /// Stays null until parsing meets a tag this class does not handle. Every member that
        /// touches it either checks for null or passes it to an UnknownFieldSet static helper.
        /// </summary>
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<GeneralRankItem> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Looks up the descriptor by its position 264 in
            // NetcmdSunReflection.Descriptor.MessageTypes. ToString's JSON output and any
            // reflection over this type depend on that entry describing this message.
            get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[264]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            // The explicit interface implementation forwards to the static property, so both paths
            // return the same descriptor object.
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public GeneralRankItem() {
        }

        /// <summary>
        /// Copy constructor behind Clone. Scalars are copied by value, and strings can be shared
        /// because .NET strings are immutable. Only the unknown field set goes through
        /// UnknownFieldSet.Clone, so the copy does not hold the same set reference.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public GeneralRankItem(GeneralRankItem other) : this() {
            no_ = other.no_;
            name_ = other.name_;
            job_ = other.job_;
            level_ = other.level_;
            sex_ = other.sex_;
            guildName_ = other.guildName_;
            k1_ = other.k1_;
            k2_ = other.k2_;
            k3_ = other.k3_;
            update_ = other.update_;
            uid_ = other.uid_;
            belike_ = other.belike_;
            hair_ = other.hair_;
            guildMemNum_ = other.guildMemNum_;
            scoring_ = other.scoring_;
            serverId_ = other.serverId_;
            teamCaptainName_ = other.teamCaptainName_;
            teamName_ = other.teamName_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public GeneralRankItem Clone() {
            return new GeneralRankItem(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int No {
            get { return no_; }
            set {
                no_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Name {
            get { return name_; }
            set {
                name_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Job {
            get { return job_; }
            set {
                job_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Level {
            get { return level_; }
            set {
                level_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Sex {
            get { return sex_; }
            set {
                sex_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string GuildName {
            get { return guildName_; }
            set {
                guildName_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Uid {
            get { return uid_; }
            set {
                uid_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint Belike {
            get { return belike_; }
            set {
                belike_ = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint Hair {
            get { return hair_; }
            set {
                hair_ = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int GuildMemNum {
            get { return guildMemNum_; }
            set {
                guildMemNum_ = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Scoring {
            get { return scoring_; }
            set {
                scoring_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint ServerId {
            get { return serverId_; }
            set {
                serverId_ = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string TeamCaptainName {
            get { return teamCaptainName_; }
            set {
                teamCaptainName_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string TeamName {
            get { return teamName_; }
            set {
                teamName_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
            // The "as" cast yields null for any other type, and the typed overload treats null as
            // unequal.
            return Equals(other as GeneralRankItem);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(GeneralRankItem other) {
            // A null argument is never equal, and the same reference is always equal without
            // comparing fields.
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (No != other.No) return false;
            // String == compares contents ordinally, so two separately parsed but identical names
            // compare equal.
            if (Name != other.Name) return false;
            if (Job != other.Job) return false;
            if (Level != other.Level) return false;
            if (Sex != other.Sex) return false;
            if (GuildName != other.GuildName) return false;
            if (K1 != other.K1) return false;
            if (K2 != other.K2) return false;
            if (K3 != other.K3) return false;
            if (Update != other.Update) return false;
            if (Uid != other.Uid) return false;
            if (Belike != other.Belike) return false;
            if (Hair != other.Hair) return false;
            if (GuildMemNum != other.GuildMemNum) return false;
            if (Scoring != other.Scoring) return false;
            if (ServerId != other.ServerId) return false;
            if (TeamCaptainName != other.TeamCaptainName) return false;
            if (TeamName != other.TeamName) return false;
            // The static object.Equals handles a null set on either side: two null sets are equal,
            // and null against a non-null set is not.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
            // Starts at 1 and XORs in the hash of each non-default field, so a default instance
            // hashes to 1. The fields checked are the same ones Equals compares, so equal
            // instances hash alike. Example: with only No = 3 set, the result is 1 ^ 3 = 2,
            // because int.GetHashCode returns the value itself.
            int hash = 1;
            if (No != 0) hash ^= No.GetHashCode();
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (Job != 0) hash ^= Job.GetHashCode();
            if (Level != 0) hash ^= Level.GetHashCode();
            if (Sex != 0) hash ^= Sex.GetHashCode();
            if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
            if (K1.Length != 0) hash ^= K1.GetHashCode();
            if (K2.Length != 0) hash ^= K2.GetHashCode();
            if (K3.Length != 0) hash ^= K3.GetHashCode();
            if (Update.Length != 0) hash ^= Update.GetHashCode();
            if (Uid.Length != 0) hash ^= Uid.GetHashCode();
            if (Belike != 0) hash ^= Belike.GetHashCode();
            if (Hair != 0) hash ^= Hair.GetHashCode();
            if (GuildMemNum != 0) hash ^= GuildMemNum.GetHashCode();
            if (Scoring.Length != 0) hash ^= Scoring.GetHashCode();
            if (ServerId != 0) hash ^= ServerId.GetHashCode();
            if (TeamCaptainName.Length != 0) hash ^= TeamCaptainName.GetHashCode();
            if (TeamName.Length != 0) hash ^= TeamName.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
            // Produces diagnostic JSON through JsonFormatter, which walks the fields via
            // Descriptor; useful for logging.
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            if (No != 0) {
                output.WriteRawTag(8);
                output.WriteInt32(No);
            }
            if (Name.Length != 0) {
                output.WriteRawTag(18);
                output.WriteString(Name);
            }
            if (Job != 0) {
                output.WriteRawTag(24);
                output.WriteInt32(Job);
            }
            if (Level != 0) {
                output.WriteRawTag(32);
                output.WriteInt32(Level);
            }
            if (Sex != 0) {
                output.WriteRawTag(40);
                output.WriteInt32(Sex);
            }
            if (GuildName.Length != 0) {
                output.WriteRawTag(50);
                output.WriteString(GuildName);
            }
            if (K1.Length != 0) {
                output.WriteRawTag(58);
                output.WriteString(K1);
            }
            if (K2.Length != 0) {
                output.WriteRawTag(66);
                output.WriteString(K2);
            }
            if (K3.Length != 0) {
                output.WriteRawTag(74);
                output.WriteString(K3);
            }
            if (Update.Length != 0) {
                output.WriteRawTag(82);
                output.WriteString(Update);
            }
            if (Uid.Length != 0) {
                output.WriteRawTag(90);
                output.WriteString(Uid);
            }
            if (Belike != 0) {
                output.WriteRawTag(96);
                output.WriteUInt32(Belike);
            }
            if (Hair != 0) {
                output.WriteRawTag(104);
                output.WriteUInt32(Hair);
            }
            if (GuildMemNum != 0) {
                output.WriteRawTag(112);
                output.WriteInt32(GuildMemNum);
            }
            if (Scoring.Length != 0) {
                output.WriteRawTag(122);
                output.WriteString(Scoring);
            }
            if (ServerId != 0) {
                // These two bytes are the varint form of tag 128: the first byte holds the low
                // seven bits (0) with the continuation bit set, giving 128, and the second holds
                // 128 >> 7 = 1.
                output.WriteRawTag(128, 1);
                output.WriteUInt32(ServerId);
            }
            if (TeamCaptainName.Length != 0) {
                // The first byte carries 138 & 0x7F = 10 with the continuation bit (10 + 128 =
                // 138), and the second carries 138 >> 7 = 1.
                output.WriteRawTag(138, 1);
                output.WriteString(TeamCaptainName);
            }
            if (TeamName.Length != 0) {
                output.WriteRawTag(146, 1);
                output.WriteString(TeamName);
            }
            if (_unknownFields != null) {
                // Unknown fields go after all known fields, so a parse-then-write round trip keeps
                // them, though not necessarily at their original position.
                _unknownFields.WriteTo(output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
            int size = 0;
            if (No != 0) {
                // ComputeInt32Size returns 10 for any negative value, because int32 varints are
                // sign-extended to 64 bits.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(No);
            }
            if (Name.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Name);
            }
            if (Job != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Job);
            }
            if (Level != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Level);
            }
            if (Sex != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Sex);
            }
            if (GuildName.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(GuildName);
            }
            if (K1.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(K1);
            }
            if (K2.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(K2);
            }
            if (K3.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(K3);
            }
            if (Update.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Update);
            }
            if (Uid.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Uid);
            }
            if (Belike != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Belike);
            }
            if (Hair != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Hair);
            }
            if (GuildMemNum != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(GuildMemNum);
            }
            if (Scoring.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Scoring);
            }
            if (ServerId != 0) {
                // The 2 counts the two tag bytes 128, 1 that WriteTo emits for field 16.
                size += 2 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(ServerId);
            }
            if (TeamCaptainName.Length != 0) {
                size += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(TeamCaptainName);
            }
            if (TeamName.Length != 0) {
                size += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(TeamName);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(GeneralRankItem other) {
            if (other == null) {
                return;
            }
            if (other.No != 0) {
                No = other.No;
            }
            if (other.Name.Length != 0) {
                Name = other.Name;
            }
            if (other.Job != 0) {
                Job = other.Job;
            }
            if (other.Level != 0) {
                Level = other.Level;
            }
            if (other.Sex != 0) {
                Sex = other.Sex;
            }
            if (other.GuildName.Length != 0) {
                GuildName = other.GuildName;
            }
            if (other.K1.Length != 0) {
                K1 = other.K1;
            }
            if (other.K2.Length != 0) {
                K2 = other.K2;
            }
            if (other.K3.Length != 0) {
                K3 = other.K3;
            }
            if (other.Update.Length != 0) {
                Update = other.Update;
            }
            if (other.Uid.Length != 0) {
                Uid = other.Uid;
            }
            if (other.Belike != 0) {
                Belike = other.Belike;
            }
            if (other.Hair != 0) {
                Hair = other.Hair;
            }
            if (other.GuildMemNum != 0) {
                GuildMemNum = other.GuildMemNum;
            }
            if (other.Scoring.Length != 0) {
                Scoring = other.Scoring;
            }
            if (other.ServerId != 0) {
                ServerId = other.ServerId;
            }
            if (other.TeamCaptainName.Length != 0) {
                TeamCaptainName = other.TeamCaptainName;
            }
            if (other.TeamName.Length != 0) {
                TeamName = other.TeamName;
            }
            // Combines both unknown field sets, so fields unknown to either instance survive the
            // merge.
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                // Cases match the full tag, including its wire type. Example: field 1 arriving
                // length-delimited has tag 10, misses case 8, and is kept as an unknown field
                // instead of being read as an int.
                switch (tag) {
                    case 8: {
                        No = input.ReadInt32();
                        break;
                    }
                    case 18: {
                        Name = input.ReadString();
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
                    case 40: {
                        Sex = input.ReadInt32();
                        break;
                    }
                    case 50: {
                        GuildName = input.ReadString();
                        break;
                    }
                    case 58: {
                        K1 = input.ReadString();
                        break;
                    }
                    case 66: {
                        K2 = input.ReadString();
                        break;
                    }
                    case 74: {
                        K3 = input.ReadString();
                        break;
                    }
                    case 82: {
                        Update = input.ReadString();
                        break;
                    }
                    case 90: {
                        Uid = input.ReadString();
                        break;
                    }
                    case 96: {
                        Belike = input.ReadUInt32();
                        break;
                    }
                    case 104: {
                        Hair = input.ReadUInt32();
                        break;
                    }
                    case 112: {
                        GuildMemNum = input.ReadInt32();
                        break;
                    }
                    case 122: {
                        Scoring = input.ReadString();
                        break;
                    }
                    // ReadTag decodes the two bytes 128, 1 back to 128, so one case value covers a
                    // field numbered above 15.
                    case 128: {
                        ServerId = input.ReadUInt32();
                        break;
                    }
                    case 138: {
                        TeamCaptainName = input.ReadString();
                        break;
                    }
                    case 146: {
                        TeamName = input.ReadString();
                        break;
                    }
                    default: {
                        // MergeFieldFrom consumes the value that belongs to the current tag, so
                        // the stream stays aligned on the next tag. It also stores the field,
                        // creating the set if needed, for WriteTo to re-emit later.
                        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    }
                }
            }
        }
    }
}
