/*
 * Implements IMessage with no descriptor, zero size and no-op serialization, as a base for
 * client-only data.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
public class DataBase : IMessage
{
    public Google.Protobuf.Reflection.MessageDescriptor Descriptor => null;

    public int CalculateSize()
    {
        return 0;
    }

    public void MergeFrom(CodedInputStream input)
    {
    }

    public void WriteTo(CodedOutputStream output)
    {
    }
}
