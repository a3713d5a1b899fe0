/*
 * Declares an empty parameter class that carries no data or behaviour.
 */
namespace Forensic.FileCommon
{
    public class InitializeParams
    {
    }
}
