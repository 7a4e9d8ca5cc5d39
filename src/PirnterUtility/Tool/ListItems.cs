/*
 * Supplies fixed choice lists: character bit widths, code pages for each width, emulation names,
 * keyboard countries and USB identifiers. Every call builds a new list or dictionary, so a caller
 * can change what it gets without affecting later calls.
 */
using System.Collections.Generic;
using System.Windows;

namespace PirnterUtility.Tool
{
    class ListItems
    {

        /// <summary>
        /// Index 0 is 8 bits and index 1 is 7 bits.
        /// </summary>
        public static List<string> getCharBitsList ()
        {
            return new List<string> { "8 Bits", "7 Bits" };
        }

        /// <summary>
        /// National character sets for 7-bit mode, keyed 0 to 8.
        /// </summary>
        public static Dictionary<int, string> get7BitsList()
        {
            return new Dictionary<int, string>
            {
                { 0, "USA(USA)" },  { 1, "BRI(British)" }, { 2,  "GER(German)" },
                { 3, "FRE(French)" }, {4,  "DAN(Danish)" }, { 5, "ITA(Italian)" },
                { 6,  "SPA(Spanish)" }, { 7,  "SWE(Swedish)" }, { 8, "SWI(Swiss)" }
            };
        }
        /// <summary>
        /// Code pages for 8-bit mode, with keys grouped by hundreds: 100s for DOS pages, 200s for
        /// Windows and Asian pages plus UTF-8, 300s for ISO 8859 parts and 400s for ZPL encodings.
        /// No key here overlaps the 7-bit keys 0 to 8.
        /// </summary>
        public static Dictionary<int, string> get8BitsList()
        {
            return new Dictionary<int, string>
            {
                { 100, "437(United States)" }, { 101,  "737(Greek)" }, { 102, "850(Multilingual)" },
                { 103, "851(Greek 1)" }, { 104, "852(Slavic)" }, { 105, "855(Cyrillic)" },
                { 106, "857(Turkish)" }, { 107, "860(Portuguese)" }, { 108, "861(Icelandic)" }, 
                { 109, "862(Hebrew)" }, { 110, "863(Canadian/French)" }, { 111,  "864(Arabic)" },
                { 112, "865(Nordic)" }, { 113, "866(Russian)" }, { 114, "869(Greek 2)" },

                { 200, "1250(Central Europe)" }, { 201,  "1251(Cyrillic)" }, { 202, "1252(Latin I)" },
                { 203, "1253(Greek)" }, { 204, "1254(Turkish)" }, { 205, "1255(Hebrew)" },
                { 206, "1256(Arabic)" }, { 207, "1257(Baltic)" }, { 208, "1258(Vietnam)" },
                { 209, "932(Japanese Shift-JIS)" }, { 210, "936(Simplified Chinese GBK)" }, { 211, "949(Korean)" },
                { 212, "950(Traditional Chinese Big5)" }, { 213, "UTF-8(UTF 8)" },

                { 300, "8859-1(Latin 1)" }, { 301, "8859-2(Latin 2)" }, { 302, "8859-3(Latin 3)" },
                { 303, "8859-4(Baltic)" }, { 304, "8859-5(Cyrillic)" }, { 305, "8859-6(Arabic)" },
                { 306, "8859-7(Greek)" }, { 307, "8859-8(Hebrew)" }, { 308, "8859-9(Turkish)" },
                { 309, "8859-10(Latin 6)" }, { 310, "8859-15(Latin 9)" },

                { 400, "ZPL EUC-JP / EUC-CN" }, { 401, "ZPL 单字节亚洲编码" }, { 402, "ZPL 未定义" }, { 403, "ZPL 多字节亚洲编码" }
            };
        }

        /// <summary>
        /// Emulation names in a fixed order; the last entry is Unknown.
        /// </summary>
        public static List<string> getEmulationList()
        {
            return new List<string> { "GPL", "ZPL", "TSPL", "DPL", "EPL", "Unknown" };
        }

        public static List<string> getKBDCountryList()
        {
            return new List<string> {
            "USA", "Canadian-French", "Spanish(Latin America)", "Dutch", "Belgian", "French(France)",
            "Spanish(Spain)", "Hungarian", "Yugoslavian", "Italian", "Switzerland", "Slovak",
            "United Kingdom", "Danish", "Swedish", "Norwegian", "Polish", "German",
            "Brazil", "English(International)", "Portuguese", "Finnish"
            };
        }

        /// <summary>
        /// USB identifiers keyed from 100 upward, each mapped to its model text.
        /// </summary>
        public static Dictionary<int, string> getUSBIDList()
        {
            return new Dictionary<int, string>
            {
                { 100, "GP-1624T/GP-1634T" }, { 101,  "GT800" }, { 103, "TE244/TE344" },
                { 104, "GK888T(EPL)" }, { 105, "GK888T(ZPL)" }, { 106, "WEWIN(I70)" }
            };
        }
    }
}
