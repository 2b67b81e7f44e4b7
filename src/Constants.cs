using System;
using System.Collections.Generic;

namespace PSTSplitter
{
    /// <summary>
    /// Class Constants: the product's names and files, and the split options that SaveDlg sets
    /// and the export reads. Every filter is off until SaveDlg turns it on.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The window title of the licensed edition
        /// </summary>
        public static string STANDARD_PRODUCTNAME = "PST Splitter";
        /// <summary>
        /// The window title of the trial edition
        /// </summary>
        public static string PRODUCTNAMEDEMO = "PST Splitter - Trial";
        /// <summary>
        /// The config folder, under the user's home folder
        /// </summary>
        public static string PRODUCTNAMEDIR = ".PSTSplitter";
        /// <summary>
        /// The config file name
        /// </summary>
        public static string CONFIGFILE = "PSTSplitter.cfg";
        /// <summary>
        /// The key of the config file's lines: a placeholder, the product's key is not here
        /// </summary>
        public static string ENC_DEC_KEY = "<ENC_DEC_KEY>";
        /// <summary>
        /// The appearance: 1 light, 2 dark
        /// </summary>
        public static int iBKModeG = 1;
        /// <summary>
        /// The product type read from the config file: "1" trial, "2" standard
        /// </summary>
        public static string strProdTypeG = "1";
        /// <summary>
        /// The destination folder of the split
        /// </summary>
        public static string savingDestPath = "";
        /// <summary>
        /// Whether the filters apply
        /// </summary>
        public static bool filterCheck = false;
        /// <summary>
        /// The sender filter and its text
        /// </summary>
        public static int Check1 = 0;
        public static string Check1Text = "";
        /// <summary>
        /// The To filter, its text and the addresses in it
        /// </summary>
        public static int Check2 = 0;
        public static string Check2Text = "";
        public static List<string> ToList = new List<string>();
        /// <summary>
        /// The subject filter and its text
        /// </summary>
        public static int Check3 = 0;
        public static string Check3Text = "";
        /// <summary>
        /// The size limit of an output file: the value, and its unit 0 Bytes, 1 KB, 2 MB
        /// </summary>
        public static int Check4 = 0;
        public static double Check4SizeDouble = 0;
        public static int Check4SizeType = 0;
        /// <summary>
        /// The date filter, with its start and end day
        /// </summary>
        public static int Check5 = 0;
        public static DateTime Check3SD = DateTime.Today;
        public static DateTime Check3ED = DateTime.Today;
        /// <summary>
        /// The attachment filter: without attachments (61), by type (62: .doc 621, .xls 622,
        /// .pdf 623, the extensions in extStr 624), by size between two limits (63)
        /// </summary>
        public static int Check6 = 0;
        public static int Check61 = 0;
        public static int Check62 = 0;
        public static int Check621 = 0;
        public static int Check622 = 0;
        public static int Check623 = 0;
        public static int Check624 = 0;
        public static string extStr = "";
        public static int Check63 = 0;
        public static double Check63SizeDoubleAtt1 = 0;
        public static int Check63SizeTypeAtt1 = 0;
        public static double Check63SizeDoubleAtt2 = 0;
        public static int Check63SizeTypeAtt2 = 0;
    }
}
