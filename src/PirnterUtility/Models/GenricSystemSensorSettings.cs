/*
 * Flat, serializable container for general, system and sensor settings, with every value held as
 * an int field instead of the mixed widths used in the packed setting blocks. Because the class is
 * marked Serializable, the binary formatter stores all of its fields, including the internal
 * FeedOffset. Renaming or removing a field therefore changes which saved data can be read back.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PirnterUtility.Models
{
    [Serializable]
    class GenricSystemSensorSettings
    {
        /// <summary>
        /// ShiftX and ShiftY are int here, wider than the 16-bit shift fields of GN_SETTING, so a
        /// value outside -32768 to 32767 fits this model but not that block.
        /// </summary>
        public int ShiftX;                  // Horizontal Image Position
        public int ShiftY;                  // Vertical Image Position
        public int Speed;                   // Printing Speed
        public int Density;                 // Printing Density
        public int ThermalMode;             // Printing Method
        public int LabelType;               // Media Sensor Selection
        public int LabelWidth;              // Label Width
        public int LabelHeight;             // Label Height
        public int CalibrateLabelLen;       //calibrate label length
        public int GapDistance;             // Label gap
        public int GapOffset;               // Gap/Black Mark Offset
        public int BLineThickness;          // Black mark Length
        public int BLineFeedLen;            // Black mark Thickness
        public int ContinueOffset;          // Top Of form Thickness
        public int Direction;               // Directioin
        public int Mirror;                  // Mirrored Printing
        public int ReferenceX;              // Origin of X
        public int ReferenceY;              // Origin of Y
        public int DrawReverse;             // Draw reverse
        public int PostPrintAction;         // Post Print Action
        public int OnDemandCom;             // On Demand Command//backgap
        public int CutNumber;               // Cut Interval
        public int CutAction;               // Cutter mode
        public int CutMode;                 // Cutter operation time
        public int BackAfterCut;            // Back after cut
        public int SensorType;              // Mea=dia sensor type
        public int CoverClose;              // Auto move when cover close
        public int ReverseSensor;           // Gap sensor polarity

        /// <summary>
        /// Internal rather than public, so only code in the same assembly can set it, yet
        /// serialization still includes it.
        /// </summary>
        internal int FeedOffset;                    // FeedOffset
        public int RemoveBlank;             // Whether to remove the blank label
        public int ReserveBlankLen;         // Retain the length of the blank label
        public int CharBits;                // Character bit
        public int CodePage;                // Code page
        public int AutoEmulate;             // Whether to reload the printing command automatically
        public int EmulationType;           // Printing command reload
        public int PrinterLanguage;         // Printer Language
        /// <summary>
        /// These level fields share names with Sensor_SETTING members, whose comments give a 0 to
        /// 15 range; nothing in this class enforces that range.
        /// </summary>
        public int Ref_SensorLevel;  
        public int See_SensorLevel; 
        public int RefSensor_Emit_Level;
        public int SeeSensor_Emit_Level;
        public int RefSensor_Read_Level;
        public int SeeSensor_Read_Level;
        public int RibbonSilverTail;        // Ribbon Silver Tail
        public int DPI;                     //DPI

    }
}
