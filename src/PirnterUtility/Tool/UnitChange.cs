/*
 * Converts label lengths between the printer's dots and the units the user picks ("dot", "mm",
 * "cm", "inch"), at the resolution in PrinterDPI. Dots are whole numbers, rounded half away from
 * zero; the Othersto... methods give the text the settings page shows, with its decimals (mm 0.0,
 * cm 0.00, inch 0.000). Between mm, cm and inch no DPI is needed; while PrinterDPI is 0, a
 * conversion between dots and a unit keeps the number.
 */
using System;

namespace PirnterUtility.Tool
{
    class UnitChange
    {
        /// <summary>
        /// Dots per inch of the connected printer (203, 300 or 600), taken from its printer
        /// information; 0 until that has been read.
        /// </summary>
        public static int PrinterDPI = 0;

        public static double PixeltoMillim(double pixel)
        {
            return pixel * 25.4 / Dpi(25.4);
        }

        public static double PixeltoCm(double pixel)
        {
            return pixel * 2.54 / Dpi(2.54);
        }

        public static double PixeltoInch(double pixel)
        {
            return pixel / Dpi(1);
        }

        public static int MillimtoPixel(double millim)
        {
            return ToPixel(millim / 25.4, 25.4);
        }

        public static int CmtoPixel(double cm)
        {
            return ToPixel(cm / 2.54, 2.54);
        }

        public static int InchtoPixel(double inch)
        {
            return ToPixel(inch, 1);
        }

        /// <summary>
        /// PrinterDPI, or while it is 0 the units per inch of the unit a dot value is converted
        /// from or to, so that the number is kept, as the window's ChkDPIandChange... do.
        /// </summary>
        private static double Dpi(double unitsPerInch)
        {
            return PrinterDPI != 0 ? PrinterDPI : unitsPerInch;
        }

        private static int ToPixel(double inch, double unitsPerInch)
        {
            return (int)Math.Round(inch * Dpi(unitsPerInch), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A value in unit ("dot", "mm", "cm" or "inch") as inches; a dot value counts at
        /// Dpi(unitsPerInch) of the unit it is converted to.
        /// </summary>
        private static double ToInch(double value, string unit, double unitsPerInch)
        {
            switch (unit)
            {
                case "dot":
                    return value / Dpi(unitsPerInch);
                case "mm":
                    return value / 25.4;
                case "cm":
                    return value / 2.54;
                default:
                    return value;
            }
        }

        public static string OtherstoPixel(double value, string unit)
        {
            double unitsPerInch = unit == "mm" ? 25.4 : unit == "cm" ? 2.54 : 1;
            return ToPixel(ToInch(value, unit, unitsPerInch), unitsPerInch).ToString();
        }

        public static string OtherstoMillim(double value, string unit)
        {
            return (ToInch(value, unit, 25.4) * 25.4).ToString("0.0");
        }

        public static string OtherstoCm(double value, string unit)
        {
            return (ToInch(value, unit, 2.54) * 2.54).ToString("0.00");
        }

        public static string OtherstoInch(double value, string unit)
        {
            return ToInch(value, unit, 1).ToString("0.000");
        }
    }
}
