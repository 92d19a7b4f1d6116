/*
 * None and GlobalOnly both equal 0, so LocalOnly is 1 and Both is 2.
 */
namespace CustomDataStruct
{
    public enum BetterStringBuilderBufferType
    {
        None,
        GlobalOnly = 0,
        LocalOnly,
        Both
    }
}
