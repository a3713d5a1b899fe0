/*
 * Declares a callback type that receives a short percentage value and returns nothing.
 */
namespace TORTEZA.Reader
{
    public delegate void UpdatePercentage(short p_iPercentage);
}
