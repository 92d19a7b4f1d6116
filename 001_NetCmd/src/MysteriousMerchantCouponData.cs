/*
 * Protobuf message holding two unsigned 32-bit values: CouponId as field 1 and Count as field 2.
 * MysteriousMerchantData uses it as the element type of its CouponData list. Parser builds an
 * empty instance and fills it through MergeFrom(CodedInputStream). Writing pairs CalculateSize
 * with WriteTo, and both skip the same fields. A zero value is never written, and it never
 * overwrites a value during a merge. Tags the switch does not match are kept in _unknownFields and
 * written back out, so they survive a read-then-write round trip.
 */
namespace NetCmd {
    public sealed class MysteriousMerchantCouponData : Google.Protobuf.IMessage<MysteriousMerchantCouponData> {
        private static readonly Google.Protobuf.MessageParser<MysteriousMerchantCouponData> _parser = new Google.Protobuf.MessageParser<MysteriousMerchantCouponData>(() => new MysteriousMerchantCouponData());
        private Google.Protobuf.UnknownFieldSet _unknownFields;
        [System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.MessageParser<MysteriousMerchantCouponData> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
          // This index into the reflection descriptor's MessageTypes list must equal this
          // message's position there, or reflection-based code such as ToString describes a
          // different message.
          get { return NetCmd.NetcmdSunReflection.Descriptor.MessageTypes[599]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
          get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantCouponData() {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantCouponData(MysteriousMerchantCouponData other) : this() {
          couponId_ = other.couponId_;
          count_ = other.count_;
          // The scalars are copied by value, and the unknown field set is cloned rather than
          // shared with the source.
          _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public MysteriousMerchantCouponData Clone() {
          return new MysteriousMerchantCouponData(this);
        }

        /// <summary>Field number for the "couponId" field.</summary>
        public const int CouponIdFieldNumber = 1;
        private uint couponId_;
        [System.Diagnostics.DebuggerNonUserCode]
        public uint CouponId {
          get { return couponId_; }
          set {
            couponId_ = value;
          }
        }

        /// <summary>Field number for the "count" field.</summary>
        public const int CountFieldNumber = 2;
        private uint count_;
        [System.Diagnostics.DebuggerNonUserCode]
        public uint Count {
          get { return count_; }
          set {
            count_ = value;
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as MysteriousMerchantCouponData);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(MysteriousMerchantCouponData other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (CouponId != other.CouponId) return false;
          if (Count != other.Count) return false;
          // The static object.Equals accepts null on either side, so two messages that both lack
          // unknown fields compare equal.
          return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          // Zero values are left out, as they are in WriteTo. A uint hashes to its own value, so
          // CouponId 5 and Count 3 give 1 ^ 5 ^ 3 = 7.
          if (CouponId != 0) hash ^= CouponId.GetHashCode();
          if (Count != 0) hash ^= Count.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override string ToString() {
          return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
          if (CouponId != 0) {
            // Tag 8 is field 1 with wire type 0 (varint), computed as 1 << 3 | 0.
            output.WriteRawTag(8);
            output.WriteUInt32(CouponId);
          }
          if (Count != 0) {
            // Tag 16 is field 2 as a varint, computed as 2 << 3 | 0.
            output.WriteRawTag(16);
            output.WriteUInt32(Count);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(output);
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          if (CouponId != 0) {
            // This adds one tag byte plus the varint length of the value. For CouponId 300 the
            // varint needs two bytes, so 3 is added. Each condition must mirror the one in
            // WriteTo, or the size will not match the bytes written.
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(CouponId);
          }
          if (Count != 0) {
            size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Count);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(MysteriousMerchantCouponData other) {
          if (other == null) {
            return;
          }
          if (other.CouponId != 0) {
            // Only nonzero values replace current ones, so merging in a Count of 0 leaves this
            // Count unchanged.
            CouponId = other.CouponId;
          }
          if (other.Count != 0) {
            Count = other.Count;
          }
          _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
          uint tag;
          // ReadTag returns 0 at the end of the input or of the current length limit, which ends
          // the loop. If a field appears twice, the later value wins.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                // Any tag other than 8 or 16 lands here, including field 1 or 2 sent with a
                // different wire type.
                _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                break;
              case 8: {
                CouponId = input.ReadUInt32();
                break;
              }
              case 16: {
                Count = input.ReadUInt32();
                break;
              }
            }
          }
        }
    }
}
