/*
 * Defines five protobuf message classes that carry int32 fields, two of which also hold repeated
 * sub-message lists (BookDailyActivityUnit items in BookDailyActivityData, ScheduleAward items in
 * ScheduleInfo). Every class follows the same cycle. The static Parser creates an empty instance
 * and fills it through MergeFrom(CodedInputStream). CalculateSize predicts the exact byte count
 * that WriteTo then emits. Equals, GetHashCode and the copy constructor all cover every field plus
 * any unknown fields kept from parsing. Scalars equal to zero are never written, so after a round
 * trip a zero and an absent field look the same.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
#region Designer generated code
namespace NetCmd
{
    /// <summary>
    /// Message with two int32 fields, Id (field 1) and Res (field 2). Any other field read from the
    /// wire is kept in _unknownFields and written back by WriteTo, so passing a message through
    /// this class does not drop data it does not recognise.
    /// </summary>
    public sealed class CancelBookDailyActivity : Google.Protobuf.IMessage<NetCmd.CancelBookDailyActivity>, global::Google.Protobuf.IMessage, global::System.IEquatable<CancelBookDailyActivity>, global::Google.Protobuf.IDeepCloneable<CancelBookDailyActivity>
    {
        /// <summary>
        /// Stays null until parsing meets an unrecognised tag or a merge brings unknown data in.
        /// Each method below checks it for null before use, and Equals compares it through
        /// object.Equals, so two null sets count as equal.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.MessageParser<CancelBookDailyActivity> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          // Picks this type's descriptor by its position in the shared reflection descriptor's
          // message list. The index must stay in step with that list's order, or reflection and
          // ToString would describe a different message.
          get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[301]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        /// <summary>
        /// Leaves every field at its default: both scalars 0 and the unknown field set null, which
        /// serialises to zero bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CancelBookDailyActivity() {
    
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CancelBookDailyActivity(CancelBookDailyActivity other) : this() {
          id_ = other.id_;
          res_ = other.res_;
          _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CancelBookDailyActivity Clone() {
          return new CancelBookDailyActivity(this);
        }

        /// <summary>
        /// Field number 1 with wire type 0 (varint) gives the tag 8 = (1 &lt;&lt; 3) | 0, which
        /// WriteTo writes and MergeFrom matches.
        /// </summary>
        public const int IdFieldNumber = 1;
        private int id_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Id {
          get { return id_; }
          set {
            id_ = value;
          }
        }

        /// <summary>
        /// Field number 2, so its varint tag is 16 = (2 &lt;&lt; 3) | 0.
        /// </summary>
        public const int ResFieldNumber = 2;
        private int res_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Res {
          get { return res_; }
          set {
            res_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          // The as-cast turns an argument of any other type into null, which the typed overload
          // reports as unequal.
          return Equals(other as CancelBookDailyActivity);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(CancelBookDailyActivity other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Id != other.Id) return false;
          if (Res != other.Res) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          // Starts from 1 and XORs in the hash of each non-zero field, so a default message hashes
          // to 1. Skipping zeros keeps the hash consistent with Equals, where zero and unset are
          // one value. Example: Id = 5, Res = 0 gives 1 ^ 5 = 4.
          int hash = 1;
          if (Id != 0) hash ^= Id.GetHashCode();
          if (Res != 0) hash ^= Res.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          // Renders the message as JSON text for logs and debugging. It is not the binary form
          // that WriteTo produces.
          return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          if (Id != 0) {
            output.WriteRawTag(8);
            // A negative int32 is sign-extended on the wire, so a negative Id takes a 10-byte
            // varint.
            output.WriteInt32(Id);
          }
          if (Res != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(Res);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          // Counts one byte per tag, since field numbers below 16 fit in a one-byte tag, plus the
          // varint length of the value. Example: Id = 300 needs 2 varint bytes, so it adds 3. Id =
          // 0 adds nothing, matching WriteTo.
          int size = 0;
          if (Id != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
          }
          if (Res != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Res);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(CancelBookDailyActivity other) {
          if (other == null) {
            return;
          }
          if (other.Id != 0) {
            Id = other.Id;
          }
          if (other.Res != 0) {
            Res = other.Res;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          // Reads tags until ReadTag returns 0, which marks the end of the input or of the current
          // length limit. A tag that matches no case is stored in _unknownFields instead of
          // causing a failure; this includes a known field number sent with another wire type. If
          // tag 8 or 16 appears twice, the later value wins.
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                Id = input.ReadInt32();
                break;
              }
              case 16: {
                Res = input.ReadInt32();
                break;
              }
            }
          }
        }

        #region Nested types
        #endregion
        #region Static variables
        /// <summary>
        /// The factory lambda hands the parser a fresh empty message for every parse.
        /// </summary>
        private static readonly pb::MessageParser<CancelBookDailyActivity> _parser = new pb::MessageParser<CancelBookDailyActivity>(() => new CancelBookDailyActivity());
        #endregion
      }
      
      /// <summary>
      /// Single-field message holding Id as field 1 (varint tag 8). It is the element type of both
      /// lists in BookDailyActivityData, and those lists parse each element through this type's
      /// Parser.
      /// </summary>
      public sealed class BookDailyActivityUnit : Google.Protobuf.IMessage<NetCmd.BookDailyActivityUnit>, global::Google.Protobuf.IMessage, global::System.IEquatable<BookDailyActivityUnit>, global::Google.Protobuf.IDeepCloneable<BookDailyActivityUnit>
    {
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.MessageParser<BookDailyActivityUnit> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          // Index 302 selects this type's descriptor from the same shared message list used by the
          // other classes here.
          get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[302]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public BookDailyActivityUnit() {
    
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public BookDailyActivityUnit(BookDailyActivityUnit other) : this() {
          id_ = other.id_;
          _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public BookDailyActivityUnit Clone() {
          return new BookDailyActivityUnit(this);
        }

        public const int IdFieldNumber = 1;
        private int id_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Id {
          get { return id_; }
          set {
            id_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          return Equals(other as BookDailyActivityUnit);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(BookDailyActivityUnit other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // A unit equals another only if Id and any unknown fields both match. This matters to
          // the order-sensitive list comparisons in BookDailyActivityData and ScheduleInfo.
          if (Id != other.Id) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          // A default unit hashes to 1, and Id = 9 gives 1 ^ 9 = 8. A zero Id adds nothing, in
          // line with Equals.
          if (Id != 0) hash ^= Id.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          // A unit with Id = 0 and no unknown fields writes zero bytes. As a list element it is
          // still framed by its tag and a length of 0, so it keeps its place in the list.
          if (Id != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Id);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          int size = 0;
          // Example: Id = 7 gives 1 tag byte + 1 varint byte = 2. This is the body length that the
          // enclosing list's codec writes as its length prefix.
          if (Id != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(BookDailyActivityUnit other) {
          if (other == null) {
            return;
          }
          // Only a non-zero Id replaces ours, so merging a default unit changes nothing but the
          // unknown fields.
          if (other.Id != 0) {
            Id = other.Id;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          // Inside a list, this loop runs within the length limit set for one element, so ReadTag
          // returns 0 at the element's end rather than at the end of the whole message.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                Id = input.ReadInt32();
                break;
              }
            }
          }
        }

        #region Nested types
        #endregion
        #region Static variables
        /// <summary>
        /// Used by the list codecs in BookDailyActivityData to build each element read from the
        /// wire.
        /// </summary>
        private static readonly pb::MessageParser<BookDailyActivityUnit> _parser = new pb::MessageParser<BookDailyActivityUnit>(() => new BookDailyActivityUnit());
        #endregion
      }
      
      /// <summary>
      /// Message with an int32 Type (field 1) and two lists of BookDailyActivityUnit: List (field
      /// 2) and Openlist (field 3). Both lists share the element type but use separate codecs and
      /// tags, so their entries stay apart on the wire.
      /// </summary>
      public sealed class BookDailyActivityData : Google.Protobuf.IMessage<NetCmd.BookDailyActivityData>, global::Google.Protobuf.IMessage, global::System.IEquatable<BookDailyActivityData>, global::Google.Protobuf.IDeepCloneable<BookDailyActivityData>
    {
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.MessageParser<BookDailyActivityData> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[303]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public BookDailyActivityData() {
    
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public BookDailyActivityData(BookDailyActivityData other) : this() {
          // Type is copied by value. RepeatedField.Clone deep-clones elements that are themselves
          // deep-cloneable, as BookDailyActivityUnit is, so the copy's lists hold their own unit
          // objects.
          type_ = other.type_;
          list_ = other.list_.Clone();
          openlist_ = other.openlist_.Clone();
          _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public BookDailyActivityData Clone() {
          return new BookDailyActivityData(this);
        }

        public const int TypeFieldNumber = 1;
        private int type_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Type {
          get { return type_; }
          set {
            type_ = value;
          }
        }

        public const int ListFieldNumber = 2;
        /// <summary>
        /// Codec for field 2 as length-delimited messages: tag 18 = (2 &lt;&lt; 3) | 2. It writes
        /// each element as tag, length and body, and reads each element with
        /// BookDailyActivityUnit.Parser.
        /// </summary>
        private static readonly pb::FieldCodec<NetCmd.BookDailyActivityUnit> _repeated_list_codec
            = pb::FieldCodec.ForMessage(18, global::NetCmd.BookDailyActivityUnit.Parser);
        /// <summary>
        /// Readonly and created here, so List is never null and has no setter. Callers change its
        /// contents through the getter but cannot swap the collection, and an empty list writes no
        /// bytes.
        /// </summary>
        private readonly pbc::RepeatedField<global::NetCmd.BookDailyActivityUnit> list_ = new pbc::RepeatedField<global::NetCmd.BookDailyActivityUnit>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pbc::RepeatedField<global::NetCmd.BookDailyActivityUnit> List {
          get { return list_; }
        }

        public const int OpenlistFieldNumber = 3;
        /// <summary>
        /// Codec for field 3 with tag 26 = (3 &lt;&lt; 3) | 2. It handles the same element type as
        /// the List codec and differs only in the tag.
        /// </summary>
        private static readonly pb::FieldCodec<NetCmd.BookDailyActivityUnit> _repeated_openlist_codec
            = pb::FieldCodec.ForMessage(26, global::NetCmd.BookDailyActivityUnit.Parser);
        private readonly pbc::RepeatedField<global::NetCmd.BookDailyActivityUnit> openlist_ = new pbc::RepeatedField<global::NetCmd.BookDailyActivityUnit>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pbc::RepeatedField<global::NetCmd.BookDailyActivityUnit> Openlist {
          get { return openlist_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          return Equals(other as BookDailyActivityData);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(BookDailyActivityData other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Type != other.Type) return false;
          // RepeatedField.Equals compares elements pairwise in order, so the same units in a
          // different order make two messages unequal.
          if(!list_.Equals(other.list_)) return false;
          if(!openlist_.Equals(other.openlist_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          if (Type != 0) hash ^= Type.GetHashCode();
          // Both list hashes are XORed in even when the lists are empty. Equal lists give equal
          // hashes, which keeps this consistent with Equals.
          hash ^= list_.GetHashCode();
          hash ^= openlist_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          // Type is written only when non-zero, using the same varint tag 8 as the unit classes
          // use for Id.
          if (Type != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Type);
          }
          // Each element is written as its own tag, length and body, one after another. All List
          // entries come before all Openlist entries, and an empty list writes nothing.
          list_.WriteTo(output, _repeated_list_codec);
          openlist_.WriteTo(output, _repeated_openlist_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (Type != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
          }
          // Per element the codec counts a one-byte tag, the varint length prefix and the
          // element's own CalculateSize. Example: a unit with Id = 7 has a 2-byte body, so it
          // costs 1 + 1 + 2 = 4 bytes, and three such units add 12.
          size += list_.CalculateSize(_repeated_list_codec);
          size += openlist_.CalculateSize(_repeated_openlist_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(BookDailyActivityData other) {
          if (other == null) {
            return;
          }
          // Type follows the non-zero-wins rule used by every scalar in these classes.
          if (other.Type != 0) {
            Type = other.Type;
          }
          // Lists are appended, not replaced. Merging a message whose List holds two units into
          // one holding three leaves five, in the order existing entries then the other's entries.
          list_.Add(other.list_);
          openlist_.Add(other.openlist_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            // Each tag 18 or 26 carries one length-delimited unit, which AddEntriesFrom parses and
            // appends. The lists therefore grow in arrival order, and interleaved List and
            // Openlist entries are sorted into their own lists.
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                Type = input.ReadInt32();
                break;
              }
              case 18: {
                list_.AddEntriesFrom(input, _repeated_list_codec);
                break;
              }
              case 26: {
                openlist_.AddEntriesFrom(input, _repeated_openlist_codec);
                break;
              }
            }
          }
        }

        #region Nested types
        #endregion
        #region Static variables
        /// <summary>
        /// The factory gives each parse an instance with empty lists that are ready for
        /// AddEntriesFrom.
        /// </summary>
        private static readonly pb::MessageParser<BookDailyActivityData> _parser = new pb::MessageParser<BookDailyActivityData>(() => new BookDailyActivityData());
        #endregion
      }
      
      /// <summary>
      /// Message with two int32 values, Dayschedule and Weekschedule (fields 1 and 2, varint tags 8
      /// and 16), and two ScheduleAward lists, Dayaward and Weekaward (fields 3 and 4). Its scalars
      /// and lists follow the same rules as in BookDailyActivityData.
      /// </summary>
      public sealed class ScheduleInfo : Google.Protobuf.IMessage<NetCmd.ScheduleInfo>, global::Google.Protobuf.IMessage, global::System.IEquatable<ScheduleInfo>, global::Google.Protobuf.IDeepCloneable<ScheduleInfo>
    {
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.MessageParser<ScheduleInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[304]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ScheduleInfo() {
    
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ScheduleInfo(ScheduleInfo other) : this() {
          // The two scalars are copied by value. The award lists are cloned below, so appending to
          // the copy's lists does not touch the source's.
          dayschedule_ = other.dayschedule_;
          weekschedule_ = other.weekschedule_;
          dayaward_ = other.dayaward_.Clone();
          weekaward_ = other.weekaward_.Clone();
          _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ScheduleInfo Clone() {
          return new ScheduleInfo(this);
        }

        public const int DayscheduleFieldNumber = 1;
        private int dayschedule_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Dayschedule {
          get { return dayschedule_; }
          set {
            dayschedule_ = value;
          }
        }

        public const int WeekscheduleFieldNumber = 2;
        private int weekschedule_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Weekschedule {
          get { return weekschedule_; }
          set {
            weekschedule_ = value;
          }
        }

        public const int DayawardFieldNumber = 3;
        /// <summary>
        /// Tag 26 = (3 &lt;&lt; 3) | 2 marks each Dayaward element as a length-delimited
        /// ScheduleAward, parsed with that type's Parser.
        /// </summary>
        private static readonly pb::FieldCodec<NetCmd.ScheduleAward> _repeated_dayaward_codec
            = pb::FieldCodec.ForMessage(26, global::NetCmd.ScheduleAward.Parser);
        /// <summary>
        /// Readonly and never null. An empty Dayaward contributes nothing to WriteTo or
        /// CalculateSize.
        /// </summary>
        private readonly pbc::RepeatedField<global::NetCmd.ScheduleAward> dayaward_ = new pbc::RepeatedField<global::NetCmd.ScheduleAward>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pbc::RepeatedField<global::NetCmd.ScheduleAward> Dayaward {
          get { return dayaward_; }
        }

        public const int WeekawardFieldNumber = 4;
        /// <summary>
        /// Tag 34 = (4 &lt;&lt; 3) | 2 for Weekaward elements. It is still a one-byte tag, since
        /// field 4 is below 16.
        /// </summary>
        private static readonly pb::FieldCodec<NetCmd.ScheduleAward> _repeated_weekaward_codec
            = pb::FieldCodec.ForMessage(34, global::NetCmd.ScheduleAward.Parser);
        private readonly pbc::RepeatedField<global::NetCmd.ScheduleAward> weekaward_ = new pbc::RepeatedField<global::NetCmd.ScheduleAward>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pbc::RepeatedField<global::NetCmd.ScheduleAward> Weekaward {
          get { return weekaward_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          return Equals(other as ScheduleInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(ScheduleInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Scalars are compared first, then each award list in order. Same awards in a different
          // order, or split differently between day and week, make the messages unequal.
          if (Dayschedule != other.Dayschedule) return false;
          if (Weekschedule != other.Weekschedule) return false;
          if(!dayaward_.Equals(other.dayaward_)) return false;
          if(!weekaward_.Equals(other.weekaward_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          // Because XOR cancels equal values, Dayschedule = 4 with Weekschedule = 4 adds nothing
          // to the starting 1 before the list hashes. Such collisions are allowed, and Equals
          // still tells the messages apart.
          if (Dayschedule != 0) hash ^= Dayschedule.GetHashCode();
          if (Weekschedule != 0) hash ^= Weekschedule.GetHashCode();
          hash ^= dayaward_.GetHashCode();
          hash ^= weekaward_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          // The byte order is Dayschedule, Weekschedule, every Dayaward element, every Weekaward
          // element, then unknown fields. CalculateSize sums the same parts.
          if (Dayschedule != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Dayschedule);
          }
          if (Weekschedule != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(Weekschedule);
          }
          dayaward_.WriteTo(output, _repeated_dayaward_codec);
          weekaward_.WriteTo(output, _repeated_weekaward_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          int size = 0;
          if (Dayschedule != 0) {
            // Example: Dayschedule = 1 costs 2 bytes (tag plus a one-byte varint). A value of 128
            // costs 3, since it needs a second varint byte.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Dayschedule);
          }
          if (Weekschedule != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Weekschedule);
          }
          // Each award element costs its tag byte, its length prefix and its own CalculateSize,
          // summed over the list.
          size += dayaward_.CalculateSize(_repeated_dayaward_codec);
          size += weekaward_.CalculateSize(_repeated_weekaward_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(ScheduleInfo other) {
          if (other == null) {
            return;
          }
          // Non-zero scalars from other overwrite ours, and zeros are ignored.
          if (other.Dayschedule != 0) {
            Dayschedule = other.Dayschedule;
          }
          if (other.Weekschedule != 0) {
            Weekschedule = other.Weekschedule;
          }
          // Awards from other are appended after the existing ones in both lists, so merging the
          // same message twice doubles its awards.
          dayaward_.Add(other.dayaward_);
          weekaward_.Add(other.weekaward_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          // Tags 8 and 16 set the scalars, with the last occurrence winning. Tags 26 and 34 each
          // append one award to their list, and anything else goes to _unknownFields.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                Dayschedule = input.ReadInt32();
                break;
              }
              case 16: {
                Weekschedule = input.ReadInt32();
                break;
              }
              case 26: {
                dayaward_.AddEntriesFrom(input, _repeated_dayaward_codec);
                break;
              }
              case 34: {
                weekaward_.AddEntriesFrom(input, _repeated_weekaward_codec);
                break;
              }
            }
          }
        }

        #region Nested types
        #endregion
        #region Static variables
        /// <summary>
        /// The factory gives each parse a fresh instance with empty award lists.
        /// </summary>
        private static readonly pb::MessageParser<ScheduleInfo> _parser = new pb::MessageParser<ScheduleInfo>(() => new ScheduleInfo());
        #endregion
      }
      
      /// <summary>
      /// Message with three int32 fields: Type (1), Schedule (2) and Res (3), carried as varints
      /// with tags 8, 16 and 24.
      /// </summary>
      public sealed class GetScheduleAward : Google.Protobuf.IMessage<NetCmd.GetScheduleAward>, global::Google.Protobuf.IMessage, global::System.IEquatable<GetScheduleAward>, global::Google.Protobuf.IDeepCloneable<GetScheduleAward>
    {
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.MessageParser<GetScheduleAward> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          get { return global::NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[305]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public GetScheduleAward() {
    
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public GetScheduleAward(GetScheduleAward other) : this() {
          // All three scalars are copied by value and the unknown fields are cloned. There are no
          // lists to deep-copy.
          type_ = other.type_;
          schedule_ = other.schedule_;
          res_ = other.res_;
          _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public GetScheduleAward Clone() {
          return new GetScheduleAward(this);
        }

        /// <summary>
        /// Field number 1 with varint tag 8, the same layout as Type in BookDailyActivityData.
        /// </summary>
        public const int TypeFieldNumber = 1;
        private int type_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Type {
          get { return type_; }
          set {
            type_ = value;
          }
        }

        public const int ScheduleFieldNumber = 2;
        private int schedule_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Schedule {
          get { return schedule_; }
          set {
            schedule_ = value;
          }
        }

        /// <summary>
        /// Field number 3 gives the varint tag 24 = (3 &lt;&lt; 3) | 0.
        /// </summary>
        public const int ResFieldNumber = 3;
        private int res_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Res {
          get { return res_; }
          set {
            res_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
          return Equals(other as GetScheduleAward);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(GetScheduleAward other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Compares Type, Schedule and Res in order, then the unknown fields. The first
          // difference returns false.
          if (Type != other.Type) return false;
          if (Schedule != other.Schedule) return false;
          if (Res != other.Res) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
          int hash = 1;
          // Example: Type = 1, Schedule = 2, Res = 0 gives 1 ^ 1 ^ 2 = 2. Type = 3 with Schedule =
          // 3 hashes to 1, the same as an empty message, and only Equals separates them.
          if (Type != 0) hash ^= Type.GetHashCode();
          if (Schedule != 0) hash ^= Schedule.GetHashCode();
          if (Res != 0) hash ^= Res.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
          return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
          // The three fields are written in number order, each only when non-zero. A message with
          // all three at 0 and no unknown fields writes nothing.
          if (Type != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(Type);
          }
          if (Schedule != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(Schedule);
          }
          if (Res != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(Res);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
          int size = 0;
          // Each present field costs 1 tag byte plus 1 to 5 varint bytes for a non-negative value,
          // or 10 for a negative one. The all-zero message has size 0.
          if (Type != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Type);
          }
          if (Schedule != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Schedule);
          }
          if (Res != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(Res);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(GetScheduleAward other) {
          if (other == null) {
            return;
          }
          // Each field is replaced only when other holds a non-zero value. Merging {Type = 2} into
          // {Type = 1, Res = 5} gives {Type = 2, Res = 5}.
          if (other.Type != 0) {
            Type = other.Type;
          }
          if (other.Schedule != 0) {
            Schedule = other.Schedule;
          }
          if (other.Res != 0) {
            Res = other.Res;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
          uint tag;
          // Tags 8, 16 and 24 set Type, Schedule and Res, and any other tag is kept as an unknown
          // field. A field read twice keeps its later value.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                Type = input.ReadInt32();
                break;
              }
              case 16: {
                Schedule = input.ReadInt32();
                break;
              }
              case 24: {
                Res = input.ReadInt32();
                break;
              }
            }
          }
        }

        #region Nested types
        #endregion
        #region Static variables
        /// <summary>
        /// The factory gives each parse a zeroed instance, so fields missing from the input read
        /// back as 0.
        /// </summary>
        private static readonly pb::MessageParser<GetScheduleAward> _parser = new pb::MessageParser<GetScheduleAward>(() => new GetScheduleAward());
        #endregion
      }
      
}
#endregion Designer generated code
