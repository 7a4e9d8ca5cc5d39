/*
 * Converts label lengths between the printer's dots and the units the user picks ("dot", "mm",
 * "cm", "inch"), at the resolution in PrinterDPI. Dots are whole numbers, rounded half away from
 * zero; the Othersto... methods give the text the settings page shows, with its decimals (mm 0.0,
 * cm 0.00, inch 0.000). Between mm, cm and inch no DPI is needed.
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
            return pixel * 25.4 / PrinterDPI;
        }

        public static double PixeltoCm(double pixel)
        {
            return pixel * 2.54 / PrinterDPI;
        }

        public static double PixeltoInch(double pixel)
        {
            return pixel / PrinterDPI;
        }

        public static int MillimtoPixel(double millim)
        {
            return InchtoPixel(millim / 25.4);
        }

        public static int CmtoPixel(double cm)
        {
            return InchtoPixel(cm / 2.54);
        }

        public static int InchtoPixel(double inch)
        {
            return (int)Math.Round(inch * PrinterDPI, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A value in unit ("dot", "mm", "cm" or "inch") as inches.
        /// </summary>
        private static double ToInch(double value, string unit)
        {
            switch (unit)
            {
                case "dot":
                    return PixeltoInch(value);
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
            return InchtoPixel(ToInch(value, unit)).ToString();
        }

        public static string OtherstoMin(double value, string unit)
        {
            return (ToInch(value, unit) * 25.4).ToString("0.0");
        }

        public static string OtherstoCm(double value, string unit)
        {
            return (ToInch(value, unit) * 2.54).ToString("0.00");
        }

        public static string OtherstoInch(double value, string unit)
        {
            return ToInch(value, unit).ToString("0.000");
        }
    }
}
