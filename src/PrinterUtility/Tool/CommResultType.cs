/*
 * Names communication outcomes; None is 0 and the rest count up, ending with NoResponseExpected at
 * 9.
 */
namespace PrinterUtility.Tool
{
    public enum CommResultType
    {
        None = 0,
        ActionStart,
        ValidationFail,
        UiError,
        Success,
        FailAck,
        Timeout,
        UnknownAck,
        TransportError,
        NoResponseExpected
    }
}
