/*
 * Three internal error codes: null path, null object, file not saved.
 */
namespace ICSWriter
{
    internal enum ICSErrorCode
    {
        PathNull,
        ObjectNull,
        FileNotSaved
    }
}
