/*
 * UnitChange: label lengths in the user's unit against the printer's dots, at the resolutions the
 * printer reports. Culture-neutral: texts are compared after double.Parse, as the settings page
 * reads them back.
 */
using PirnterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class UnitChangeTests
    {
        // One inch is PrinterDPI dots in every unit, both ways; a 100 mm label sent in dots and
        // read back shows 100.0 mm again.
        [Theory]
        [InlineData(203, 799)]
        [InlineData(300, 1181)]
        [InlineData(600, 2362)]
        public void UnitsAndDotsConvertAtThePrinterDpi(int dpi, int dotsOf100mm)
        {
            UnitChange.PrinterDPI = dpi;

            Assert.Equal(dpi.ToString(), UnitChange.OtherstoPixel(25.4, "mm"));
            Assert.Equal(dpi.ToString(), UnitChange.OtherstoPixel(2.54, "cm"));
            Assert.Equal(dpi.ToString(), UnitChange.OtherstoPixel(1, "inch"));
            Assert.Equal(25.4, double.Parse(UnitChange.OtherstoMillim(dpi, "dot")));
            Assert.Equal(2.54, double.Parse(UnitChange.OtherstoCm(dpi, "dot")));
            Assert.Equal(1.0, double.Parse(UnitChange.OtherstoInch(dpi, "dot")));

            Assert.Equal(dotsOf100mm, UnitChange.MillimtoPixel(100));
            Assert.Equal(100.0, double.Parse(UnitChange.PixeltoMillim(dotsOf100mm).ToString("0.0")));
            Assert.Equal(dpi, UnitChange.CmtoPixel(UnitChange.PixeltoCm(dpi)));
            Assert.Equal(dpi, UnitChange.InchtoPixel(UnitChange.PixeltoInch(dpi)));
        }

        // Dots are the nearest whole dot, half away from zero, for offsets below zero too; the
        // shown text keeps mm to 0.1, cm to 0.01 and inch to 0.001.
        [Fact]
        public void DotsRoundToNearestAndTextsKeepThePageDecimals()
        {
            UnitChange.PrinterDPI = 203;

            Assert.Equal("200", UnitChange.OtherstoPixel(25, "mm"));   // 199.80 dots
            Assert.Equal("-200", UnitChange.OtherstoPixel(-25, "mm"));
            Assert.Equal(25.0, double.Parse(UnitChange.OtherstoMillim(200, "dot")));   // 25.025 mm
            Assert.Equal(2.50, double.Parse(UnitChange.OtherstoCm(200, "dot")));
            Assert.Equal(0.985, double.Parse(UnitChange.OtherstoInch(200, "dot"))); // 0.98522 in
        }

        // Before the printer's DPI is known (0) the page can still switch between mm, cm and inch,
        // and between dots and a unit the number is kept, as the window's ChkDPIandChange... do.
        [Fact]
        public void UserUnitsConvertBeforeTheDpiIsKnown()
        {
            UnitChange.PrinterDPI = 0;

            Assert.Equal(2.5, double.Parse(UnitChange.OtherstoCm(25, "mm")));
            Assert.Equal(1.0, double.Parse(UnitChange.OtherstoInch(25.4, "mm")));
            Assert.Equal(50.8, double.Parse(UnitChange.OtherstoMillim(2, "inch")));

            Assert.Equal("13", UnitChange.OtherstoPixel(12.5, "mm"));
            Assert.Equal("2", UnitChange.OtherstoPixel(1.5, "inch"));
            Assert.Equal(120.0, double.Parse(UnitChange.OtherstoMillim(120, "dot")));
            Assert.Equal(120.0, double.Parse(UnitChange.OtherstoCm(120, "dot")));
            Assert.Equal(120.0, UnitChange.PixeltoMillim(120), 9);
            Assert.Equal(13, UnitChange.MillimtoPixel(12.5));
        }
    }
}
