/*
 * The values of RTC_DATA.slClockDisplay: the printer's clock shown in 12-hour (NORMAL) or 24-hour
 * form.
 */
namespace PirnterUtility.Struct
{
    enum ClockDisplay
    {
        NORMAL = 0,
        TWENTY_FOUR_HOUR = 1
    }
}
