/*
 * Names the structure a window marshals into the bytes it sends to the printer.
 */
namespace PirnterUtility.Struct
{
    enum StructureType
    {
        RTC_DATA
    }
}
