/*
 * Holds the labels "2011" and "2016" as compile-time string constants.
 */
namespace OLKFileReader
{
    class OlkHelper
    {
        public const string STR_2011_FILE_TYPE = "2011";
        public const string STR_2016_FILE_TYPE = "2016";       
    }
}
