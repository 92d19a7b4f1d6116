/*
 * Defines five protobuf message classes for email data: EmaliItemList2 wraps a repeated list of
 * ObjProperty messages, GetEmailListReq carries Start and Finish integers, SingleEmail holds one
 * email record, GetEmailList holds repeated SingleEmail entries plus an EmailNum count, and
 * MeailInfoRequest names one email by RowID and EmailType. Each class pairs a static parser with a
 * descriptor entry from NetcmdSunReflection, deep copies through its copy constructor, compares by
 * value, and serializes through WriteTo and CalculateSize, which must agree byte for byte. Reading
 * goes through MergeFrom(CodedInputStream), which dispatches on the raw tag. GetEmailList nests
 * SingleEmail, and EmaliItemList2 nests ObjProperty, through message codecs. Fields at their
 * default value are neither written nor merged, and tags a class does not know are kept in
 * _unknownFields and written back out.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace NetCmd
{
    /// <summary>
    /// Message with a single repeated field of ObjProperty entries at field number 1; it holds no
    /// other data.
    /// </summary>
    public sealed class EmaliItemList2 : IMessage<EmaliItemList2>, IMessage, IEquatable<EmaliItemList2>, IDeepCloneable<EmaliItemList2>
    {
        /// <summary>
        /// One parser is shared by all callers; its factory builds an empty instance, which the
        /// parser then fills through MergeFrom(CodedInputStream).
        /// </summary>
        private static readonly MessageParser<EmaliItemList2> _parser = new MessageParser<EmaliItemList2>(() => new EmaliItemList2());

        /// <summary>
        /// Stays null until a field with an unrecognized tag is read or merged in, so every method
        /// that touches it checks for null first.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        public const int EItemListFieldNumber = 1;

        /// <summary>
        /// Tag 10 is (1 &lt;&lt; 3) | 2, meaning field 1 with the length-delimited wire type. Each
        /// ObjProperty is written as its own tag, a length prefix and its bytes, and
        /// ObjProperty.Parser reads it back.
        /// </summary>
        private static readonly FieldCodec<ObjProperty> _repeated_eItemList_codec = FieldCodec.ForMessage(10u, ObjProperty.Parser);

        private readonly RepeatedField<ObjProperty> eItemList_ = new RepeatedField<ObjProperty>();

        [DebuggerNonUserCode]
        public static MessageParser<EmaliItemList2> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            // The index selects this message from the message types the reflection class lists. It
            // must match this message's position there, because ToString's JSON output and any
            // reflection read the fields from this descriptor.
            get { return NetcmdSunReflection.Descriptor.MessageTypes[252]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public RepeatedField<ObjProperty> EItemList
        {
            // Read-only property. Callers change the contents through the returned collection, and
            // outside the copy constructor the field is never replaced.
            get { return eItemList_; }
        }

        [DebuggerNonUserCode]
        public EmaliItemList2()
        {
        }

        [DebuggerNonUserCode]
        public EmaliItemList2(EmaliItemList2 other) : this()
        {
            // RepeatedField.Clone deep-clones elements that are deep-cloneable, so editing items
            // in the copy leaves the original's items alone. Reassigning the readonly field, which
            // the initializer had set to an empty list, is legal only because this is a
            // constructor.
            eItemList_ = other.eItemList_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public EmaliItemList2 Clone()
        {
            return new EmaliItemList2(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as EmaliItemList2);
        }

        [DebuggerNonUserCode]
        public bool Equals(EmaliItemList2 other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // RepeatedField equality compares the counts and then the elements pairwise in order,
            // so the same items in a different order make the messages unequal.
            if (!eItemList_.Equals(other.eItemList_))
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            hash ^= eItemList_.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            // Writes one tag-10 record per element, and nothing for an empty list. Unknown fields
            // are appended after the known ones.
            eItemList_.WriteTo(output, _repeated_eItemList_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            // Must total exactly the bytes WriteTo emits, so any change to one of the two methods
            // needs the same change in the other.
            size += eItemList_.CalculateSize(_repeated_eItemList_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(EmaliItemList2 other)
        {
            if (other == null)
            {
                return;
            }
            // Appends the other list's items after this one's, with no replacement or
            // de-duplication. For example, 2 items merged with 3 items gives 5.
            eItemList_.Add(other.eItemList_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            // ReadTag returns 0 once the input is exhausted, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // Each tag-10 record appends one element, so entries scattered through the
                        // stream all accumulate in arrival order.
                        eItemList_.AddEntriesFrom(input, _repeated_eItemList_codec);
                        break;
                    default:
                        // Any other tag is read and kept instead of dropped, so a later WriteTo
                        // can emit it again.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Request message with two int32 fields, Start as field 1 and Finish as field 2. This class
    /// itself attaches no further meaning to either value.
    /// </summary>
    public sealed class GetEmailListReq : IMessage<GetEmailListReq>, IMessage, IEquatable<GetEmailListReq>, IDeepCloneable<GetEmailListReq>
    {
        private static readonly MessageParser<GetEmailListReq> _parser = new MessageParser<GetEmailListReq>(() => new GetEmailListReq());

        private UnknownFieldSet _unknownFields;

        public const int StartFieldNumber = 1;

        /// <summary>
        /// Zero is the default, and a zero value is indistinguishable from a field that was absent
        /// on the wire.
        /// </summary>
        private int start_;

        public const int FinishFieldNumber = 2;

        private int finish_;

        [DebuggerNonUserCode]
        public static MessageParser<GetEmailListReq> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            // Index 253 in the same descriptor list. The five classes here use consecutive
            // entries, 252 to 256.
            get { return NetcmdSunReflection.Descriptor.MessageTypes[253]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public int Start
        {
            get { return start_; }
            set { start_ = value; }
        }

        [DebuggerNonUserCode]
        public int Finish
        {
            get { return finish_; }
            set { finish_ = value; }
        }

        [DebuggerNonUserCode]
        public GetEmailListReq()
        {
        }

        [DebuggerNonUserCode]
        public GetEmailListReq(GetEmailListReq other) : this()
        {
            start_ = other.start_;
            finish_ = other.finish_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public GetEmailListReq Clone()
        {
            return new GetEmailListReq(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as GetEmailListReq);
        }

        [DebuggerNonUserCode]
        public bool Equals(GetEmailListReq other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Start != other.Start)
            {
                return false;
            }
            if (Finish != other.Finish)
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // Zero values are skipped, matching their omission by WriteTo. Because the parts are
            // combined with XOR, Start 5 with Finish 5 cancel out and leave 1, the same hash as an
            // empty message, while Equals still tells the two apart.
            if (Start != 0)
            {
                hash ^= Start.GetHashCode();
            }
            if (Finish != 0)
            {
                hash ^= Finish.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (Start != 0)
            {
                // Tag 8 is field 1 with the varint wire type, (1 << 3) | 0. The tag 16 below is
                // field 2 with the same wire type.
                output.WriteRawTag(8);
                output.WriteInt32(Start);
            }
            if (Finish != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(Finish);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (Start != 0)
            {
                // For example, Start 300 encodes as the varint bytes 0xAC 0x02, so it adds 2 bytes
                // plus 1 tag byte, 3 in total. A negative value such as -1 is sign-extended to 64
                // bits and takes 10 bytes.
                size += 1 + CodedOutputStream.ComputeInt32Size(Start);
            }
            if (Finish != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(Finish);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(GetEmailListReq other)
        {
            if (other == null)
            {
                return;
            }
            // Only non-zero values overwrite, so a merge can never reset a field to 0. If this
            // Start is 7 and other.Start is 0, Start stays 7.
            if (other.Start != 0)
            {
                Start = other.Start;
            }
            if (other.Finish != 0)
            {
                Finish = other.Finish;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // If the same tag appears twice, the later value overwrites the earlier
                        // one.
                        Start = input.ReadInt32();
                        break;
                    case 16:
                        Finish = input.ReadInt32();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A single email entry: a uint RowID, Sender and Title strings, a uint Date, and the int
    /// fields EmailType, ReadFlag and DrawFlag, numbered 1 to 7 in that order. The class stores
    /// these values and gives them no meaning of its own.
    /// </summary>
    public sealed class SingleEmail : IMessage<SingleEmail>, IMessage, IEquatable<SingleEmail>, IDeepCloneable<SingleEmail>
    {
        private static readonly MessageParser<SingleEmail> _parser = new MessageParser<SingleEmail>(() => new SingleEmail());

        private UnknownFieldSet _unknownFields;

        public const int RowIDFieldNumber = 1;

        private uint rowID_;

        public const int SenderFieldNumber = 2;

        /// <summary>
        /// Both strings start empty rather than null, and their setters reject null, so the Length
        /// checks in the other methods cannot throw.
        /// </summary>
        private string sender_ = "";

        public const int TitleFieldNumber = 3;

        private string title_ = "";

        public const int DateFieldNumber = 4;

        private uint date_;

        public const int EmailTypeFieldNumber = 5;

        private int emailType_;

        public const int ReadFlagFieldNumber = 6;

        private int readFlag_;

        public const int DrawFlagFieldNumber = 7;

        private int drawFlag_;

        [DebuggerNonUserCode]
        public static MessageParser<SingleEmail> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            get { return NetcmdSunReflection.Descriptor.MessageTypes[254]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public uint RowID
        {
            get { return rowID_; }
            set { rowID_ = value; }
        }

        [DebuggerNonUserCode]
        public string Sender
        {
            get { return sender_; }
            // CheckNotNull throws ArgumentNullException when given null. To clear the field,
            // assign "".
            set { sender_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public string Title
        {
            get { return title_; }
            set { title_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public uint Date
        {
            get { return date_; }
            set { date_ = value; }
        }

        [DebuggerNonUserCode]
        public int EmailType
        {
            get { return emailType_; }
            set { emailType_ = value; }
        }

        [DebuggerNonUserCode]
        public int ReadFlag
        {
            get { return readFlag_; }
            set { readFlag_ = value; }
        }

        [DebuggerNonUserCode]
        public int DrawFlag
        {
            get { return drawFlag_; }
            set { drawFlag_ = value; }
        }

        [DebuggerNonUserCode]
        public SingleEmail()
        {
        }

        [DebuggerNonUserCode]
        public SingleEmail(SingleEmail other) : this()
        {
            rowID_ = other.rowID_;
            // Strings are copied by reference, which is harmless because .NET strings are
            // immutable.
            sender_ = other.sender_;
            title_ = other.title_;
            date_ = other.date_;
            emailType_ = other.emailType_;
            readFlag_ = other.readFlag_;
            drawFlag_ = other.drawFlag_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public SingleEmail Clone()
        {
            return new SingleEmail(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as SingleEmail);
        }

        [DebuggerNonUserCode]
        public bool Equals(SingleEmail other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (RowID != other.RowID)
            {
                return false;
            }
            // String == compares ordinally and is case-sensitive, so senders that differ only in
            // letter case are unequal.
            if (Sender != other.Sender)
            {
                return false;
            }
            if (Title != other.Title)
            {
                return false;
            }
            if (Date != other.Date)
            {
                return false;
            }
            if (EmailType != other.EmailType)
            {
                return false;
            }
            if (ReadFlag != other.ReadFlag)
            {
                return false;
            }
            if (DrawFlag != other.DrawFlag)
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (RowID != 0)
            {
                hash ^= RowID.GetHashCode();
            }
            // An empty string counts as absent, in the same way WriteTo and MergeFrom treat it.
            if (Sender.Length != 0)
            {
                hash ^= Sender.GetHashCode();
            }
            if (Title.Length != 0)
            {
                hash ^= Title.GetHashCode();
            }
            if (Date != 0)
            {
                hash ^= Date.GetHashCode();
            }
            if (EmailType != 0)
            {
                hash ^= EmailType.GetHashCode();
            }
            if (ReadFlag != 0)
            {
                hash ^= ReadFlag.GetHashCode();
            }
            if (DrawFlag != 0)
            {
                hash ^= DrawFlag.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (RowID != 0)
            {
                output.WriteRawTag(8);
                output.WriteUInt32(RowID);
            }
            if (Sender.Length != 0)
            {
                // Tag 18 is field 2 with the length-delimited wire type, (2 << 3) | 2, and the tag
                // 26 below is field 3. The string is written as a length prefix followed by its
                // UTF-8 bytes.
                output.WriteRawTag(18);
                output.WriteString(Sender);
            }
            if (Title.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(Title);
            }
            if (Date != 0)
            {
                // Tags 32, 40, 48 and 56 are fields 4 to 7 with the varint wire type. Fields are
                // written in ascending field-number order.
                output.WriteRawTag(32);
                output.WriteUInt32(Date);
            }
            if (EmailType != 0)
            {
                output.WriteRawTag(40);
                output.WriteInt32(EmailType);
            }
            if (ReadFlag != 0)
            {
                output.WriteRawTag(48);
                output.WriteInt32(ReadFlag);
            }
            if (DrawFlag != 0)
            {
                output.WriteRawTag(56);
                output.WriteInt32(DrawFlag);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (RowID != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(RowID);
            }
            if (Sender.Length != 0)
            {
                // ComputeStringSize counts the length prefix plus the UTF-8 bytes. For "ab" that
                // is 1 + 2 = 3, and with the tag byte the field takes 4.
                size += 1 + CodedOutputStream.ComputeStringSize(Sender);
            }
            if (Title.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Title);
            }
            if (Date != 0)
            {
                // A uint32 varint takes 1 to 5 bytes. For example, 127 takes 1 byte, and
                // 4294967295 takes 5.
                size += 1 + CodedOutputStream.ComputeUInt32Size(Date);
            }
            if (EmailType != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(EmailType);
            }
            if (ReadFlag != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(ReadFlag);
            }
            if (DrawFlag != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(DrawFlag);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(SingleEmail other)
        {
            if (other == null)
            {
                return;
            }
            if (other.RowID != 0)
            {
                RowID = other.RowID;
            }
            // An empty string in other does not overwrite this Sender, just as zero numbers leave
            // the numeric fields alone.
            if (other.Sender.Length != 0)
            {
                Sender = other.Sender;
            }
            if (other.Title.Length != 0)
            {
                Title = other.Title;
            }
            if (other.Date != 0)
            {
                Date = other.Date;
            }
            if (other.EmailType != 0)
            {
                EmailType = other.EmailType;
            }
            if (other.ReadFlag != 0)
            {
                ReadFlag = other.ReadFlag;
            }
            if (other.DrawFlag != 0)
            {
                DrawFlag = other.DrawFlag;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        RowID = input.ReadUInt32();
                        break;
                    case 18:
                        // ReadString decodes the length-delimited bytes as UTF-8.
                        Sender = input.ReadString();
                        break;
                    case 26:
                        Title = input.ReadString();
                        break;
                    case 32:
                        Date = input.ReadUInt32();
                        break;
                    case 40:
                        EmailType = input.ReadInt32();
                        break;
                    case 48:
                        ReadFlag = input.ReadInt32();
                        break;
                    case 56:
                        DrawFlag = input.ReadInt32();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Response holding repeated SingleEmail entries as field 1 and an int EmailNum as field 2.
    /// Nothing in this class ties EmailNum to the number of entries in EmailList.
    /// </summary>
    public sealed class GetEmailList : IMessage<GetEmailList>, IMessage, IEquatable<GetEmailList>, IDeepCloneable<GetEmailList>
    {
        private static readonly MessageParser<GetEmailList> _parser = new MessageParser<GetEmailList>(() => new GetEmailList());

        private UnknownFieldSet _unknownFields;

        public const int EmailListFieldNumber = 1;

        /// <summary>
        /// Tag 10 again, field 1 length-delimited. Each SingleEmail is written through its own
        /// WriteTo and parsed back with SingleEmail.Parser.
        /// </summary>
        private static readonly FieldCodec<SingleEmail> _repeated_emailList_codec = FieldCodec.ForMessage(10u, SingleEmail.Parser);

        private readonly RepeatedField<SingleEmail> emailList_ = new RepeatedField<SingleEmail>();

        public const int EmailNumFieldNumber = 2;

        /// <summary>
        /// Set only through EmailNum, the copy constructor and the merges. It is never updated from
        /// emailList_.Count.
        /// </summary>
        private int emailNum_;

        [DebuggerNonUserCode]
        public static MessageParser<GetEmailList> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            get { return NetcmdSunReflection.Descriptor.MessageTypes[255]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public RepeatedField<SingleEmail> EmailList
        {
            get { return emailList_; }
        }

        [DebuggerNonUserCode]
        public int EmailNum
        {
            get { return emailNum_; }
            set { emailNum_ = value; }
        }

        [DebuggerNonUserCode]
        public GetEmailList()
        {
        }

        [DebuggerNonUserCode]
        public GetEmailList(GetEmailList other) : this()
        {
            // Deep clone of the list, so the copy's SingleEmail objects are separate instances.
            emailList_ = other.emailList_.Clone();
            emailNum_ = other.emailNum_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public GetEmailList Clone()
        {
            return new GetEmailList(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as GetEmailList);
        }

        [DebuggerNonUserCode]
        public bool Equals(GetEmailList other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // A difference in the lists decides the result before EmailNum is compared.
            if (!emailList_.Equals(other.emailList_))
            {
                return false;
            }
            if (EmailNum != other.EmailNum)
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            hash ^= emailList_.GetHashCode();
            if (EmailNum != 0)
            {
                hash ^= EmailNum.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            // The list goes out first as field 1, then EmailNum as field 2. Nothing is written for
            // an empty list or a zero count.
            emailList_.WriteTo(output, _repeated_emailList_codec);
            if (EmailNum != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(EmailNum);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            size += emailList_.CalculateSize(_repeated_emailList_codec);
            if (EmailNum != 0)
            {
                // For example, EmailNum 20 fits in a 1-byte varint, so with the tag it adds 2
                // bytes.
                size += 1 + CodedOutputStream.ComputeInt32Size(EmailNum);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(GetEmailList other)
        {
            if (other == null)
            {
                return;
            }
            // Entries are appended, while EmailNum is taken from other only when it is non-zero.
            // Merging 3 entries with 2 gives 5 entries, but EmailNum ends as other's value or
            // keeps this one, and is not recomputed to 5.
            emailList_.Add(other.emailList_);
            if (other.EmailNum != 0)
            {
                EmailNum = other.EmailNum;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // Every tag-10 record adds one parsed SingleEmail to the end of the list.
                        emailList_.AddEntriesFrom(input, _repeated_emailList_codec);
                        break;
                    case 16:
                        // A repeated tag 16 leaves the last value read.
                        EmailNum = input.ReadInt32();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Request message naming one email by a uint RowID as field 1 and an int EmailType as field 2.
    /// </summary>
    public sealed class MeailInfoRequest : IMessage<MeailInfoRequest>, IMessage, IEquatable<MeailInfoRequest>, IDeepCloneable<MeailInfoRequest>
    {
        private static readonly MessageParser<MeailInfoRequest> _parser = new MessageParser<MeailInfoRequest>(() => new MeailInfoRequest());

        private UnknownFieldSet _unknownFields;

        public const int RowIDFieldNumber = 1;

        private uint rowID_;

        public const int EmailTypeFieldNumber = 2;

        private int emailType_;

        [DebuggerNonUserCode]
        public static MessageParser<MeailInfoRequest> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            // Index 256, the last of the five consecutive descriptor entries used here.
            get { return NetcmdSunReflection.Descriptor.MessageTypes[256]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public uint RowID
        {
            get { return rowID_; }
            set { rowID_ = value; }
        }

        [DebuggerNonUserCode]
        public int EmailType
        {
            get { return emailType_; }
            set { emailType_ = value; }
        }

        [DebuggerNonUserCode]
        public MeailInfoRequest()
        {
        }

        [DebuggerNonUserCode]
        public MeailInfoRequest(MeailInfoRequest other) : this()
        {
            rowID_ = other.rowID_;
            emailType_ = other.emailType_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public MeailInfoRequest Clone()
        {
            return new MeailInfoRequest(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as MeailInfoRequest);
        }

        [DebuggerNonUserCode]
        public bool Equals(MeailInfoRequest other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (RowID != other.RowID)
            {
                return false;
            }
            if (EmailType != other.EmailType)
            {
                return false;
            }
            // RowID and EmailType must both match, and so must any retained unknown fields.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (RowID != 0)
            {
                hash ^= RowID.GetHashCode();
            }
            if (EmailType != 0)
            {
                hash ^= EmailType.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (RowID != 0)
            {
                // Tags 8 and 16 are the same bytes GetEmailListReq uses, but field numbers belong
                // to each message, so here they stand for RowID and EmailType.
                output.WriteRawTag(8);
                output.WriteUInt32(RowID);
            }
            if (EmailType != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(EmailType);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (RowID != 0)
            {
                // For example, RowID 128 needs a 2-byte varint, 0x80 0x01, so with the tag it adds
                // 3 bytes.
                size += 1 + CodedOutputStream.ComputeUInt32Size(RowID);
            }
            if (EmailType != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(EmailType);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(MeailInfoRequest other)
        {
            if (other == null)
            {
                return;
            }
            // A zero RowID or EmailType in other leaves this message's value unchanged.
            if (other.RowID != 0)
            {
                RowID = other.RowID;
            }
            if (other.EmailType != 0)
            {
                EmailType = other.EmailType;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // ReadUInt32 reads a varint. Decoding the same bytes with ReadInt32 would
                        // give the same bit pattern.
                        RowID = input.ReadUInt32();
                        break;
                    case 16:
                        EmailType = input.ReadInt32();
                        break;
                    default:
                        // Unrecognized fields are preserved here as well, so a round trip through
                        // this class keeps them.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                }
            }
        }
    }
}
