/*
 * Parses the settings file into lookup tables and options for the rest of the program. The
 * constructor creates the empty collections first and then feeds every line of the file to
 * readParamValues. That method keeps a section flag (swRead) across calls and acts only while the
 * flag is 1. Inside the section, each line is tested against every known key by a case-insensitive
 * substring match, so one line may update several settings, and the value taken is whatever
 * follows the last '='. Options that are never found keep their defaults: null, false or
 * String.Empty.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace KassePelrivexGalvonia
{   

    /// <summary>
    /// Reads the settings file line by line; only lines after the [GALVONIA] header are evaluated,
    /// up to the next line containing '['.
    /// </summary>
    class clsReadIni
    {
        private Hashtable hashOMWS;
        private Hashtable hashWSOM;
        private List<string> headerList;
        private string[] arWS;
        private string path;
        private string pathOM;
        private string baud;
        private string comport;
        /// <summary>
        /// True only when the file was absent; after a read error it is set to false, so false
        /// alone does not mean the file was read.
        /// </summary>
        public bool FilenotExist;
        public Hashtable HashPrinterSNR
        {
            get { return hashPrinterSNR; }
            set { hashPrinterSNR = value; }
        }
        
        
        /// <summary>
        /// Section flag: 0 outside [GALVONIA] and 1 inside. A later [GALVONIA] line sets it back to
        /// 1, so repeated sections are all read.
        /// </summary>
        private int swRead = 0;
        /// <summary>
        /// Created on the first DS line, so HashPrinterSNR returns null when the section has none.
        /// </summary>
        private Hashtable hashPrinterSNR = null;
        private bool bShowArtikelNummerInList = false;
        private int counter = 0;
        private bool m_LogFunktion = false;
        private bool m_ReadLegicData = false;
        public bool ReadLegicData
        {
            get { return m_ReadLegicData; }
            set { m_ReadLegicData = value; }
        }
        private bool _useMrtReport = false;
        public bool UseMrtReport
        {
            get { return _useMrtReport; }
            set { _useMrtReport = value; }
        }

        public clsReadIni(string Filename)
        {
            try
            {
            	hashOMWS = new Hashtable();
            	hashWSOM = new Hashtable();
                headerList = new List<string>();
                // Fixed at 64 slots, and unused slots stay null. A 65th distinct serial makes
                // arWS[counter] throw after both hashtables already hold the entry, and the catch
                // only logs it.
                arWS = new string[64];
                path = String.Empty;
                bShowArtikelNummerInList = false;
                // If the file is missing, every collection stays empty and path stays
                // String.Empty.
                if (File.Exists(Filename))
                {
                    StreamReader sr = File.OpenText(Filename);
                    string input;
                    while ((input = sr.ReadLine()) != null)
                    {
                       
                        readParamValues(input);
                    }
                    sr.Close();
                }
                else
                {
                    this.FilenotExist = true;
                }
            }
            catch (Exception ex)
            {
                this.FilenotExist = false;
                MessageBox.Show("Fehler beim Lesen der Galvonia.ini");
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "clsReadini",ex.Message, "clsReadini"));
            }
        }
        private void readParamValues(string input)
        {
            try
            {
                // The header must match exactly after trimming; "[galvonia]" in lower case does
                // not open the section.
                if (input.Trim() == "[GALVONIA]" && swRead == 0)
                {
                    swRead = 1;
                    return;
                }
                // Any line containing REM, in any case, is skipped whole, including a setting
                // whose name or value merely contains those letters.
                if (swRead == 1 && input.ToUpper().Contains("REM"))
                    return;
                String ws; String wert;
                // Example: "WS101=12345" gives ws "101" (three characters from index 2) and serial
                // 12345, stored in both directions and in arWS[counter]. A non-numeric value makes
                // Int32.Parse throw, and a line shorter than five characters makes Substring
                // throw; in both cases the line is only logged.
                if (swRead == 1 && input.ToUpper().Contains("WS"))
                {
                    ws = input.Substring(2, 3);
                    wert = input.Substring(input.LastIndexOf('=') + 1);
                    // A repeated serial only shows a message. A new serial with an already used
                    // workstation name passes this check, but hashWSOM.Add then throws, leaving
                    // the serial in hashOMWS and nothing in arWS.
                    if (!hashOMWS.Contains(Int32.Parse(wert)))
                    {
                        hashOMWS.Add(Int32.Parse(wert), ws);
                        hashWSOM.Add(ws, Int32.Parse(wert));
                        arWS[counter] = ws;
                        counter++;
                    }
                    else 
                        MessageBox.Show("Ein Fehler ist aufgetreten: Seriennummer doppelt vergeben!?");
                }
                if (swRead == 1 && input.ToUpper().Contains("DS"))
                {
                    if (hashPrinterSNR == null)
                        hashPrinterSNR = new Hashtable();
                    bool gefunden = false;
                    // Accepts DS1 to DS9; setting i to 10 ends the loop at the first match.
                    for (int i = 1; i < 10; i++)
                    {
                        String Position = "DS" + i.ToString();
                        if (input.ToUpper().Contains(Position))
                        {
                            i = 10;
                            gefunden = true;
                        }
                    }
                    // The key is the line's first three characters, and the first value stored for
                    // a key wins. For example, "DS3=77" stores "DS3" -> "77", while "DS10=5"
                    // matches DS1 and is stored under "DS1".
                    if (gefunden)
                    {
                        String wsd = input.Substring(0, 3);
                        // Without an '=', LastIndexOf returns -1, so Substring(0) yields the whole
                        // line; the same holds for every value read below.
                        wert = input.Substring(input.LastIndexOf('=') + 1);
                        if (!hashPrinterSNR.Contains(wsd))
                            hashPrinterSNR.Add(wsd, wert);
                    }
                }
                // For these string settings each matching line overwrites the previous value, so
                // the last occurrence in the section wins.
                if (swRead == 1 && input.ToUpper().Contains("PATH"))
                {
                    path = input.Substring(input.LastIndexOf('=') + 1);
                }
                if (swRead == 1 && input.ToUpper().Contains("PAOM2"))
                {
                    pathOM = input.Substring(input.LastIndexOf('=') + 1);
                }
                
                if (swRead == 1 && input.ToUpper().Contains("BAUD"))
                {
                    baud = input.Substring(input.LastIndexOf('=') + 1);
                }
                if (swRead == 1 && input.ToUpper().Contains("COM"))
                {
                    comport = input.Substring(input.LastIndexOf('=') + 1);
                }
                if (swRead == 1 && input.ToUpper().Contains("READLEGICDATA"))
                {
                    // Only the exact text "1" turns an option on; "1 " or "true" leaves it false,
                    // and a later matching line overrides an earlier one.
                    if (input.Substring(input.LastIndexOf('=') + 1) == "1")
                    {
                        m_ReadLegicData = true;
                    }
                    else
                    {
                        m_ReadLegicData = false;
                    }
                }
                if (swRead == 1 && input.ToUpper().Contains("USEMRT"))
                {
                    if (input.Substring(input.LastIndexOf('=') + 1) == "1")
                    {
                        _useMrtReport = true;
                    }
                    else
                    {
                        _useMrtReport = false;
                    }
                }
                if (swRead == 1 && input.ToUpper().Contains("SHOWARTIKELNUMMER"))
                {
                    if (input.Substring(input.LastIndexOf('=') + 1) == "1")
                    {
                        bShowArtikelNummerInList = true;
                    }
                    else
                    {
                        bShowArtikelNummerInList = false;
                    }
                }
                if (swRead == 1 && input.ToUpper().Contains("LOGFUNKTION"))
                {
                    if (input.Substring(input.LastIndexOf('=') + 1) == "1")
                    {
                        m_LogFunktion = true;
                    }
                    else
                    {
                        m_LogFunktion = false;
                    }
                }
                // By this point the line has already passed through every key check above;
                // returning here means a line containing '[' is never added to headerList, even if
                // it also contains HEADER=.
                if (swRead == 1 && input.ToUpper().Contains("["))
                {
                    swRead = 0;
                    return;
                }
                if (swRead == 1 && input.ToUpper().Contains("HEADER="))
                {
                    headerList.Add(input.Substring(input.LastIndexOf('=') + 1));
                }
                if (swRead == 1 && input.ToUpper().Contains("["))
                {
                    swRead = 0;
                    return;
                }

            }
            catch (Exception ex)
            {
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "readParamValues", ex.Message, "clsReadini"));
            }
        }
        public bool ShowArtikelNummerInList
        {
            get { return bShowArtikelNummerInList; }
        }
        public bool LogFunktion 
        {
            get { return m_LogFunktion; }
        }
        public Hashtable HashOMWS
        {
            get
            {
                return hashOMWS;
            }
        }
        public Hashtable HashWSOM
        {
            get
            {
                return hashWSOM;
            }
        }
        public string[] WSArray
        {
            get
            {
                return arWS;
            }
        }
        public string Path
        {
            get
            {
                return path;
            }
        }
        public string PathOM
        {
            get
            {
                return pathOM;
            }
        }
        public string Baud
        {
            get
            {
                return baud;
            }
        }
        public string ComPort
        {
            get
            {
                return comport;
            }
        }
        /// <summary>
        /// Returns the live list rather than a copy, so a caller that adds to it changes what later
        /// callers see.
        /// </summary>
        public List<string> HeaderList
        {
            get 
            {
                if (headerList == null)
                {
                    return new List<string>();
                }
                else
                {
                    return headerList;
                }
            }
        }
    }
}
