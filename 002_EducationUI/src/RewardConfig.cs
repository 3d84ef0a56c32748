/*
 * Protocol Buffers message for a reward, with an int32 Id as field 1 and a repeated list of
 * ObjectKeyCount entries as field 2. It has the standard clone, equality, size, write and parse
 * members. Unknown fields read while parsing are kept and written back out. Two hand-added members
 * sit on top: the EmptyRewardId constant and FirstReward.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

public sealed class RewardConfig : IMessage<RewardConfig>, IMessage, IEquatable<RewardConfig>, IDeepCloneable<RewardConfig>, IBufferMessage {
    public const int EmptyRewardId = 1;
    
    /// <summary>
    /// Indexes position 0, so the list must hold at least one entry before this is read.
    /// </summary>
    public ObjectKeyCount FirstReward => List[0];

    private static readonly MessageParser<RewardConfig> _parser = new MessageParser<RewardConfig>(() => new RewardConfig());
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    public static MessageParser<RewardConfig> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    public static MessageDescriptor Descriptor {
        get { return RewardConfigReflection.Descriptor.MessageTypes[0]; }
    }

    [DebuggerNonUserCode]
    MessageDescriptor IMessage.Descriptor {
        get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    public RewardConfig() {
    }

    [DebuggerNonUserCode]
    public RewardConfig(RewardConfig other) : this() {
        id_ = other.id_;
        // The copy gets its own list instead of sharing the source's, so adding to the clone's
        // List leaves the source list unchanged.
        list_ = other.list_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    public RewardConfig Clone() {
        return new RewardConfig(this);
    }

    public const int IdFieldNumber = 1;
    private int id_;
    [DebuggerNonUserCode]
    public int Id {
        get { return id_; }
        set { id_ = value; }
    }

    public const int ListFieldNumber = 2;
    private static readonly FieldCodec<ObjectKeyCount> _repeated_list_codec
        = FieldCodec.ForMessage(18, ObjectKeyCount.Parser);
    private readonly RepeatedField<ObjectKeyCount> list_ = new RepeatedField<ObjectKeyCount>();
    [DebuggerNonUserCode]
    public RepeatedField<ObjectKeyCount> List {
        get { return list_; }
    }

    [DebuggerNonUserCode]
    public override bool Equals(object other) {
        return Equals(other as RewardConfig);
    }

    [DebuggerNonUserCode]
    public bool Equals(RewardConfig other) {
        if (ReferenceEquals(other, null)) {
            return false;
        }
        if (ReferenceEquals(other, this)) {
            return true;
        }
        if (Id != other.Id) return false;
        if (!list_.Equals(other.list_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    public override int GetHashCode() {
        int hash = 1;
        // Id 0 is the default value and is left out of the hash, in the same way the writer omits
        // it.
        if (Id != 0) hash ^= Id.GetHashCode();
        hash ^= list_.GetHashCode();
        if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [DebuggerNonUserCode]
    public override string ToString() {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    public void WriteTo(CodedOutputStream output) {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    void IBufferMessage.InternalWriteTo(ref WriteContext output) {
        if (Id != 0) {
            // Tag 8 is field 1 with varint encoding, (1 << 3) | 0; a zero Id is not written at
            // all.
            output.WriteRawTag(8);
            output.WriteInt32(Id);
        }
        list_.WriteTo(ref output, _repeated_list_codec);
        if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode]
    public int CalculateSize() {
        int size = 0;
        if (Id != 0) {
            // Counts one byte for the tag plus the varint length of Id.
            size += 1 + CodedOutputStream.ComputeInt32Size(Id);
        }
        size += list_.CalculateSize(_repeated_list_codec);
        if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode]
    public void MergeFrom(RewardConfig other) {
        if (other == null) {
            return;
        }
        // Only a nonzero Id overwrites the current one, and list entries are appended rather than
        // replaced, so merging the same message twice doubles them.
        if (other.Id != 0) {
            Id = other.Id;
        }
        list_.Add(other.list_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    public void MergeFrom(CodedInputStream input) {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop; tags other than 8 and 18
        // go into the unknown field set.
        while ((tag = input.ReadTag()) != 0) {
            switch (tag) {
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8: {
                    Id = input.ReadInt32();
                    break;
                }
                case 18: {
                    list_.AddEntriesFrom(ref input, _repeated_list_codec);
                    break;
                }
            }
        }
    }
}
