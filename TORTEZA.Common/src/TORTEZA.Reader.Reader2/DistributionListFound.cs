/*
 * Declares a callback type that takes one untyped object and returns nothing.
 */
namespace TORTEZA.Reader.Reader2
{
    public delegate void DistributionListFound(object p_objDistributionList);
}
