/*
 * Holds program-wide settings and shared objects as static fields that any class reads and writes
 * directly. It derives folder paths from Path and PathOM. Some flags steer the handheld screens:
 * ShowDboxRedispAlt picks the invoice-correction reply, and readLegicDataSegment picks the Legic
 * read command.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

namespace KassePelrivexGalvonia
{
    public class clsVariablen
    {
        public static string Path;
        public static string PathOM;
        public static string Workstation;

        public static bool DoNotCheckKasseStart;
        public static bool schweiz;
        public static string OMLetzteKarte; // Letzte bonierte Karte
        public static string OMLetzteBeilagenKarte;

        public static List<string> HeaderList;
        public static Dictionary<int, List<GalvoniaBonierung>> KontrollListe; // one list per device serial

        //debug SaveInstallationFile
        public static Hashtable saveInstFile; // enthält Copy der Installationsdatei _GalvoniaINIFileCopy

        public static bool ShowDboxRedispAlt;
        public static bool readLegicDataSegment;
        public static bool oldVersion;
        public static bool ArtikelNichtVorhanden = false;
        public static bool UseMrtReport = false;
        public static string _GalvoniaIniFileName = string.Empty;
        public static bool useOrdercardReader = false;
        public static Hashtable saveLastInst;

        public static int printerHandle; // globale Datenhaltung des statischen Printer Handles
        public static bool setGetStringInMessageBox = false;
        public static Hashtable hashPrinterHandles = null;
        public static Hashtable hashPrinterSNR = null;
        public static frmOM frmOM = null;
        public static bool showTischplan = false;

        /// <summary>
        /// Format of typed amounts: with schweiz the dot (commas already turned into dots) is the
        /// decimal point, otherwise the culture's separator.
        /// </summary>
        public static IFormatProvider Zahlenformat
        {
            get { return schweiz ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// Pfad zur galvonia.ini (i.d.R der Pfad der Kasse / Galvonia)
        /// </summary>
        public static string GetPath
        {
            get {
                // A non-empty Path gets a trailing backslash; an empty one falls back to the
                // process working directory. Path must not be null, because its Length is read
                // first.
                if (Path.Length > 0) {
                    return Path + "\\";
                }
                else {
                    return Environment.CurrentDirectory + "\\"; 
                }
            }
        }

        public static string GetPathOM
        {
            get 
            {
                if (PathOM.Length > 0)
                {
                    return PathOM + "\\";
                }
                else
                {
                    return Environment.CurrentDirectory + "\\";
                }
            }
        }

        /// <summary>
        /// Keeps PathOM up to and including its last backslash and adds the workstation folder. For
        /// example, PathOM "D:\Kasse\OM" with ws "3" gives "D:\Kasse\WS3\". With no backslash the
        /// result is the relative "WS3\".
        /// </summary>
        public static string GetPathOfWS(string ws)
        {
            // Path Kasse

            return PathOM.Substring(0, PathOM.LastIndexOf("\\") + 1) + "WS" + ws + "\\";
        }
        /// <summary>
        /// Returns the parent folder of PathOM, with or without the trailing backslash. If PathOM
        /// has no backslash, the true case throws ArgumentOutOfRangeException because LastIndexOf
        /// returns -1.
        /// </summary>
        public static string GetPathOfKasse(bool withoutDirDelimiter)
        {
            // Path Kasse
            if (withoutDirDelimiter)
                return PathOM.Substring(0, PathOM.LastIndexOf("\\"));
            else
                return PathOM.Substring(0, PathOM.LastIndexOf("\\") + 1);
        }

        /// <summary>
        /// Same parent folder as GetPathOfKasse(false), followed by "SIGN\".
        /// </summary>
        public static string GetPathOfSign()
        {
            // Path Kasse
            return PathOM.Substring(0, PathOM.LastIndexOf("\\") + 1) + "SIGN\\";
        }
    }
}
