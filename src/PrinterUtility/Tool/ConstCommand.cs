/*
 * Bytes of the printer's command protocol: every command line and every reply ends with CR LF.
 */
namespace PrinterUtility.Tool
{
    public static class ConstCommand
    {
        public static class Const_Command
        {
            public const byte CR = 0x0D;
            public const byte LF = 0x0A;
        }
    }
}
