/*
 * Exchanges per-terminal instruction files through a shared folder: outbound text goes to
 * om-pc<ws>.txt, and inbound text is read from pc-om<ws>.txt and then deleted, with every reader
 * and writer here using code page 1252. Writers poll until the terminal's previous outbound file
 * is gone before writing a new one. Readers split an inbound file into its first two lines plus,
 * after a recognised marker line, a list of data lines. All readers share the static reader, line
 * list and marker flag, so each read replaces what the List property returns. CopyInstFile keeps
 * the last instruction text per terminal so CopyGalvoniaSaveFileToOriginal can write it back as a
 * new inbound file, and the key ini file is turned either into a table or into key links sent to
 * the device.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using KassePelrivexGalvonia;

using System.IO;

namespace KassePelrivexGalvonia
{
    /// <summary>
    /// All members are static, so one set of reader, list and flag serves every terminal; only the
    /// terminal id ws, trimmed in most paths, keeps their files apart.
    /// </summary>
    class GalvoniaFilePCOM
    {
        #region Deklarationen
        /// <summary>
        /// Shared reader: each read method assigns it and closes it in its catch and finally
        /// blocks. Those blocks close whichever reader was assigned last, not necessarily the one
        /// their own call opened.
        /// </summary>
        static StreamReader sr;
        /// <summary>
        /// Each reading method replaces this with a new list rather than clearing it, so a
        /// reference taken earlier from List still holds the older lines.
        /// </summary>
        static List<string> list;
        /// <summary>
        /// Marker flag: once it is true, every further line of the current file goes to list
        /// instead of the two-line head. Each read resets it at the start because an exception path
        /// can leave it set.
        /// </summary>
        static bool blisteinlesen = false;
        static frmOM _frmOM;

        /// <summary>
        /// Raised after writes with direction "OM" and after inbound reads with direction "PC",
        /// always carrying only the head text and the terminal id.
        /// </summary>
        public static event GalvoniaFileHandler GalvoniaFileEvent;
        #endregion

        #region OnGalvoniaFileEvent
        /// <summary>
        /// Handlers are invoked only when at least one is attached; otherwise the call does
        /// nothing.
        /// </summary>
        public static void OnGalvoniaFileEvent(object o, GalvoniaFileArgs e)
        {
            if (GalvoniaFileEvent != null)
            {
                GalvoniaFileEvent(o, e);
            }
        }
        #endregion

        #region WriteGalvoniaFile

        /// <summary>
        /// One-line overload with a bounded path rule: for Path "C:\k" and ws " 3 " it writes
        /// "C:\k\om-pc3.txt". Unlike the other overloads it does not retry, so any failure is only
        /// logged, and the event still fires.
        /// </summary>
        public static void WriteGalvoniaFile(string text, string ws)
        {
            string path;

            // An empty Path falls back to the process working directory, the same rule used by
            // DeleteFiles and DeleteOMPCFile.
            if (clsVariablen.Path.Length > 0)
            {
                path = clsVariablen.Path + "\\";
            }
            else
            {
                path = Environment.CurrentDirectory + "\\";
            }

            // ws is trimmed so that a padded terminal id maps to the same file name as an unpadded
            // one.
            string pathstring = path + "om-pc" + ws.Trim() + ".txt";

            // The loop has no upper bound: the calling thread sleeps in 10 ms steps for as long as
            // the previous outbound file still exists. DeleteOMPCFile removing that file is one
            // way this wait ends.
            while (File.Exists(pathstring))
            {
                //warten
                System.Threading.Thread.Sleep(10);
            }

            
            try
            {
                // false selects overwrite rather than append, and code page 1252 matches the
                // encoding the readers in this class use.
                using (StreamWriter sw = new StreamWriter(pathstring,
                                                      false,
                                                      Encoding.GetEncoding(1252)))
                {

                sw.WriteLine(text);
                sw.Close();
                }
                

            }

            catch (IOException ioe)
            {
                WriteLog.WriteLogFile(ioe.Message);
            }

            catch (Exception e)
            {
                WriteLog.WriteLogFile(e.Message);
            }
            finally
            {
                // Raised in finally, so handlers get the text even when the write failed and only
                // a log line was produced.
                OnGalvoniaFileEvent(new object(), new GalvoniaFileArgs(text, "OM", ws));
            }
             

        }

        /// <summary>
        /// Two-line overload: the path is clsVariablen.GetPath joined directly with the file name,
        /// and versuch counts the recursive retries, starting at 0 for a caller's own call.
        /// </summary>
        public static void WriteGalvoniaFile(string text, string text2, string ws, int versuch = 0)
        {
            // Unlike the one-line overload, no separator is added here, so GetPath has to end with
            // one itself.
            string pathstring = clsVariablen.GetPath + "om-pc" + ws.Trim() + ".txt";
            // Same unbounded 10 ms wait as the one-line overload; each retry waits again before
            // reopening the file.
            while (File.Exists(pathstring))
            {
                //warten
                System.Threading.Thread.Sleep(10);
            }
            try
            {
                using (StreamWriter sw = new StreamWriter(pathstring,
                                                      false,
                                                      Encoding.GetEncoding(1252)))
                {
                // text and text2 become two separate lines, and each gets a line terminator.
                sw.WriteLine(text);
                sw.WriteLine(text2);
                sw.Close();
                }


            }

            catch (IOException ioe)
            {
                // An IOException, such as the file being held by the reader, retries the whole
                // call, including the wait, up to ten times; a lasting I/O fault is then logged
                // as in the one-line overload. Only the first call raises the event.
                if (versuch < 10) WriteGalvoniaFile(text, text2, ws, versuch + 1);
                else WriteLog.WriteLogFile(ioe.Message);
            }

            catch (Exception e)
            {
                WriteLog.WriteLogFile(e.Message);
            }
            finally
            {
                // Handlers see only text; text2 is written to the file but never passed to the
                // event.
                if (versuch == 0) OnGalvoniaFileEvent(new object(), new GalvoniaFileArgs(text, "OM", ws));
            }
        }



        /// <summary>
        /// List overload: it writes the head line followed by each list entry and uses the same
        /// bounded retry. Its wait between checks for the old file is 50 ms instead of 10 ms.
        /// </summary>
        public static void WriteGalvoniaFile(string text, List<string> list, string ws, int versuch = 0)
        {
            string pathstring = clsVariablen.GetPath + "om-pc" + ws.Trim() + ".txt";
            while (File.Exists(pathstring))
            {
                //warten
                System.Threading.Thread.Sleep(50);
            }
            try
            {
                using (StreamWriter sw = new StreamWriter(pathstring,
                                                      false,
                                                      Encoding.GetEncoding(1252)))
                {

                sw.WriteLine(text);
                // An empty list produces a file holding only the head line.
                foreach (string s in list)
                {
                    sw.WriteLine(s);
                }
                }



            }

            catch (IOException ioe)
            {
                // Same bounded retry as the two-line overload. The list is written after the
                // head line, one entry per line, with no count or terminator line.
                if (versuch < 10) WriteGalvoniaFile(text, list, ws, versuch + 1);
                else WriteLog.WriteLogFile(ioe.Message);
            }

            catch (Exception e)
            {
                WriteLog.WriteLogFile(e.Message);
            }
            finally
            {
                // As in the two-line overload, only the head text reaches the event, not the list
                // entries.
                if (versuch == 0) OnGalvoniaFileEvent(new object(), new GalvoniaFileArgs(text, "OM", ws));
            }
        }

        #endregion

        #region ReadGalvoniaFile

        /// <summary>
        /// Reads and deletes the inbound file for one terminal and hands the collected data lines
        /// to the device's OMList. For example, lines "SHOW-ORDISP", "a", "b" give textarr
        /// {"SHOW-ORDISP", ""} and list {"a", "b"}. Lines "INIT", "x", "y" give {"INIT", "x"} with
        /// "y" dropped and an empty list. A missing or empty file returns "KEINEDATEI" in slot 0,
        /// and an IOException returns "FILESPERRE".
        /// </summary>
        public static string[] ReadGalvoniaFile(string ws, GalvoniaDevice om)
        {
            bool isArtikelFile = false;
            bool isHead = false;

            // Holds the trimmed, upper-cased first line, unless a REFRESH-ARV, REFRESH-GA or
            // REFRESH-BD line overrides it later. CopyInstFile and CopyArtikelFile branch on this
            // value.
            string instvar = string.Empty;
            blisteinlesen = false;

            string pathstring = clsVariablen.GetPath + "pc-om" + ws.Trim() + ".txt";
            // Both slots start empty, so a file with a single head line returns an empty slot 1
            // rather than null.
            string[] textarr = new string[] { string.Empty, string.Empty };
            list = new List<string>();

            try
            {
                // Creating the FileInfo does not touch the disk. Length is read only after
                // File.Exists succeeds, because && stops early for a missing file, where Length
                // would throw.
                FileInfo fi = new FileInfo(pathstring);

                // A zero-length file is treated exactly like a missing one and is not deleted.
                if (File.Exists(pathstring) && (fi.Length > 0))
                {
                    int linescount = 0;

                    sr = new StreamReader(pathstring, Encoding

.GetEncoding(1252));

                    string line = string.Empty;
                    while ((line = sr.ReadLine())!=null)
                    {
                            // Only the very first line sets instvar; isHead then stays true for
                            // the rest of the file.
                            if (!isHead)
                            {
                                instvar = line.Trim().ToUpper();
                            }
                            isHead = true;

                            // The flag is checked before the marker tests below, so a marker line
                            // itself never lands in list. It counts toward the two head slots
                            // instead.
                            if (blisteinlesen)
                            {
                                list.Add(line);
                            }
                            else
                            {
                                // Caps the head at two lines, linescount 0 and 1; any further
                                // lines before a marker are read and discarded.
                                if (linescount <= 1)
                                {
                                    textarr[linescount] = line;
                                    linescount++;
                                }
                            }

                            // Each marker check trims and upper-cases, so case and surrounding
                            // blanks do not matter. Once set, the flag stays true, so a later
                            // marker line is stored in list as plain data.
                            if (line.Trim().ToUpper() == "SHOW-DBOXMESSAGEEMPFANGEN")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-ORDISP")
                            {
                                blisteinlesen = true;
                            }


                            if (line.Trim().ToUpper() == "SHOW-DBOXHKS")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-DBOX2BUTTONS")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "REFRESH-DBOXREDISP")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-REDISP")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "REFRESH-TISCH")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "REFRESH-TISCH-ALL")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "REFRESH-TISCH-PGUP")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "REFRESH-TISCH-PGDN")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-DBOXREDRUCK")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "REFRESH-GANAMEZI")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-DBOXTISCHFUNKTIONEN")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-DBOXSPLITT")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-DBOXSPLITTMB")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-KIDISP")
                            {
                                blisteinlesen = true;
                            }


                            // Besides switching to list mode, this marks the file to be copied to
                            // arv<ws>.txt and forces instvar, even if the marker was not the first
                            // line.
                            if (line.Trim().ToUpper() == "REFRESH-ARV")
                            {
                                blisteinlesen = true;
                                isArtikelFile = true;
                                instvar = "REFRESH-ARV";
                            }

                            // REFRESH-GA and REFRESH-BD only override instvar; they do not trigger
                            // the artikel copy.
                            if (line.Trim().ToUpper() == "REFRESH-GA")
                            {
                                blisteinlesen = true;
                                instvar = "REFRESH-GA";
                            }

                            if (line.Trim().ToUpper() == "REFRESH-BD")
                            {
                                blisteinlesen = true;
                                instvar = "REFRESH-BD";
                            }

                            if (line.Trim().ToUpper() == "SHOW-DBOXPRODUKTINFO")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-DBOXBEILAGEN")
                            {
                                blisteinlesen = true;
                            }

                            if (line.Trim().ToUpper() == "SHOW-DBOXBEILAGENGRUPPE")
                            {
                                blisteinlesen = true;
                            }
                        
                    }

                    // Closed before CopyInstFile, CopyArtikelFile and File.Delete, which all work
                    // on the same path.
                    sr.Close();

                    // This buffers the raw text per terminal so CopyGalvoniaSaveFileToOriginal can
                    // write it back; it has to run before the delete.
                    CopyInstFile(pathstring, instvar, clsVariablen.GetPath, ws);

                    // The artikel copy has to happen before the delete below, or there would be no
                    // source file left to copy.
                    if (isArtikelFile)
                    {
                        CopyArtikelFile(pathstring, instvar, clsVariablen.GetPath, ws);
                        isArtikelFile = false;
                    }

                    // The event reports the first line of the file, whether or not it was a
                    // marker, before the file is deleted.
                    OnGalvoniaFileEvent(new object(), new GalvoniaFileArgs(textarr[0], "PC", ws));
                    // Deleting consumes the instruction, so the same pc-om file is not processed
                    // twice and the name is free for the next one.
                    File.Delete(pathstring);
                    blisteinlesen = false;
                }
                else
                {
                    // Returning here still runs the finally block, so OMList receives the new,
                    // empty list.
                    textarr[0] = "KEINEDATEI";
                    return textarr;
                }
            }
            catch (IOException)
            {
                if (sr != null) sr.Close();
                WriteLog.WriteLogFile("IO-Exception: " + ws);
                // A lock or other I/O fault leaves the file in place, so a later call can read it
                // again.
                textarr[0] = "FILESPERRE";
                return textarr;
            }
            catch (Exception ex)
            {
                if (sr != null) sr.Close();
                // Other exceptions are only reported through the log event; the method then
                // returns whatever textarr held at that point.
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "ReadGalvoniaFile-Allgemeine Exception", string.Empty, "GalvoniaFilePCOM"));
            }
            finally
            {
                // Runs on every path, including the early returns, so OMList can receive a list
                // that is empty or only partly filled.
                if (om.OMDaten.OMList != null)
                {
                    om.OMDaten.OMList=list;
                }

                    // Calling Close on an already closed StreamReader has no effect, so the
                    // repeated closes on the normal path do no harm.
                    if (sr != null) sr.Close();
            }

            return textarr;
        }

        /// <summary>
        /// Overload without a device: it parses the same way but knows fewer markers, since
        /// SHOW-DBOXHKS, REFRESH-BD and SHOW-DBOXPRODUKTINFO are not in its list. It skips
        /// CopyInstFile and raises the event in finally on every outcome.
        /// </summary>
        public static string[] ReadGalvoniaFile(string ws)  //überladen
        {
            bool isArtikelFile = false;
            bool isHead = false;

            string instvar = string.Empty;
            blisteinlesen = false;

            string pathstring = clsVariablen.GetPath + "pc-om" + ws.Trim() + ".txt";
            string[] textarr = new string[] { string.Empty, string.Empty };
            list = new List<string>();

            try
            {
                // Only existence is checked here, so an empty file is read, yields two empty slots
                // and is deleted.
                if (File.Exists(pathstring))
                {
                    int linescount = 0;

                    sr = new StreamReader(pathstring, Encoding.GetEncoding(1252));

                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!isHead)
                        {
                            instvar = line.Trim().ToUpper();
                        }
                        isHead = true;

                        if (blisteinlesen)
                        {
                            list.Add(line);
                        }
                        else
                        {
                            if (linescount <= 1)
                            {
                                textarr[linescount] = line;
                                linescount++;
                            }
                        }

                        if (line.Trim().ToUpper() == "SHOW-DBOXMESSAGEEMPFANGEN")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-ORDISP")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-DBOX2BUTTONS")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "REFRESH-DBOXREDISP")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-REDISP")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "REFRESH-TISCH")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "REFRESH-TISCH-ALL")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "REFRESH-TISCH-PGUP")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "REFRESH-TISCH-PGDN")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-DBOXREDRUCK")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "REFRESH-GANAMEZI")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-DBOXTISCHFUNKTIONEN")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-DBOXSPLITT")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-DBOXSPLITTMB")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-KIDISP")
                        {
                            blisteinlesen = true;
                        }

                        // As in the device overload, this marker also selects the arv<ws>.txt copy
                        // and overrides instvar.
                        if (line.Trim().ToUpper() == "REFRESH-ARV")
                        {
                            blisteinlesen = true;
                            isArtikelFile = true;
                            instvar = "REFRESH-ARV";
                        }

                        if (line.Trim().ToUpper() == "REFRESH-GA")
                        {
                            blisteinlesen = true;
                            instvar = "REFRESH-GA";
                        }

                        if (line.Trim().ToUpper() == "SHOW-DBOXBEILAGEN")
                        {
                            blisteinlesen = true;
                        }

                        if (line.Trim().ToUpper() == "SHOW-DBOXBEILAGENGRUPPE")
                        {
                            blisteinlesen = true;
                        }

                    }

                    sr.Close();

                    if (isArtikelFile)
                    {
                        CopyArtikelFile(pathstring, instvar, clsVariablen.GetPath, ws);
                        isArtikelFile = false;
                    }

                    // No instruction text is buffered on this path, so
                    // CopyGalvoniaSaveFileToOriginal cannot restore a file consumed by this
                    // overload.
                    File.Delete(pathstring);
                    blisteinlesen = false;
                }
                else
                {
                    textarr[0] = "KEINEDATEI";
                    return textarr;
                }
            }
            catch (IOException ioe)
            {
                if (sr != null) sr.Close();
                WriteLog.WriteLogFile("IO-Exception: " + ioe.Message);
                textarr[0] = "FILESPERRE";
                return textarr;
            }
            catch (Exception ex)
            {
                if (sr != null) sr.Close();
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "ReadGalvoniaFile-Allgemeine Exception", string.Empty, "GalvoniaFilePCOM"));
            }
            finally
            {
                // Because this runs in finally, handlers also see "KEINEDATEI" or "FILESPERRE" in
                // slot 0 when the file was missing or locked.
                OnGalvoniaFileEvent(new object(), new GalvoniaFileArgs(textarr[0], "PC", ws));
                if (sr != null) sr.Close();
            }



            return textarr;
        }

        /// <summary>
        /// Reads the pc-om file under the path from GetPathOfKasse(false). There are no marker
        /// checks, so the flag stays false, list stays empty, and only the first two lines survive
        /// before the file is deleted.
        /// </summary>
        public static string[] ReadGalvoniaFilePrinterFile(string ws)  //überladen
        {
            blisteinlesen = false;

            string pathstring = clsVariablen.GetPathOfKasse(false) + "pc-om" + ws.Trim() + ".txt";
            string[] textarr = new string[] { string.Empty, string.Empty };
            list = new List<string>();

            try
            {
                if (File.Exists(pathstring))
                {
                    int linescount = 0;

                    sr = new StreamReader(pathstring, Encoding.GetEncoding(1252));

                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (blisteinlesen)
                        {
                            list.Add(line);
                        }
                        else
                        {
                            // Lines after the second are read and dropped, for example "x", "y",
                            // "z" gives {"x", "y"}.
                            if (linescount <= 1)
                            {
                                textarr[linescount] = line;
                                linescount++;
                            }
                        }

                    }

                    sr.Close();
                    File.Delete(pathstring);
                    blisteinlesen = false;
                }
                else
                {
                    textarr[0] = "KEINEDATEI";
                    return textarr;
                }
            }
            catch (IOException ioe)
            {
                if (sr != null) sr.Close();
                WriteLog.WriteLogFile("IO-Exception: " + ioe.Message);
                textarr[0] = "FILESPERRE";
                return textarr;
            }
            catch (Exception ex)
            {
                if (sr != null) sr.Close();
                WriteLog.OnLogFileEvent(new object(), new LogFileArgs(ex, "ReadGalvoniaFile-Allgemeine Exception", string.Empty, "GalvoniaFilePCOM"));
            }
            finally
            {
                // As in the other overload, the event fires on every outcome with slot 0,
                // including the status values.
                OnGalvoniaFileEvent(new object(), new GalvoniaFileArgs(textarr[0], "PC", ws));
                if (sr != null) sr.Close();
            }



            return textarr;
        }
        #endregion

        /// <summary>
        /// Copies the inbound file under a name derived from the instruction and ws, joining path
        /// directly with the file name. Any failure, such as a locked target, is logged together
        /// with the source name and is not rethrown.
        /// </summary>
        public static void CopyArtikelFile(string filename, string inst, string path, string ws)
        {
            try
            {
                if (File.Exists(filename))
                {
                    string destFile = string.Empty;

                    // Any other instruction goes to are<ws>.txt. ReadGalvoniaFile only calls this
                    // for REFRESH-ARV. The copy overwrites an existing target.
                    if (inst == "REFRESH-ARV")
                    {
                        destFile = path + "arv" + ws.Trim() + ".txt";
                    }
                    else
                    {
                        destFile = path + "are" + ws.Trim() + ".txt";
                    }

                    System.IO.File.Copy(filename, destFile, true);

                }
            }
            catch (Exception ex)
            {
                WriteLog.WriteLogFile(ex.Message + " " + filename);
            }
        }
        /// <summary>
        /// Keeps the last instruction file's full text per terminal in saveInstFile and always
        /// clears the saveLastInst entry first. TESTGALVONIAEXE and INIT return before reading, so
        /// the previous buffer for that terminal stays in place.
        /// </summary>
        public static void CopyInstFile(string filename, string inst, string path, string ws)
        {
            if (clsVariablen.saveLastInst.Contains(ws)) clsVariablen.saveLastInst.Remove(ws);

            try
            {
                if (File.Exists(filename))
                {
                    string destFile = string.Empty;

                    // inst is the trimmed, upper-cased first line or a marker override, so these
                    // cases match only when the file starts with exactly that word.
                    switch (inst)
                    {
                        case "TESTGALVONIAEXE":
                            return;

                        case "INIT":
                            return;
                    }


                    // A separate local reader is used, so the shared sr of ReadGalvoniaFile is not
                    // replaced while the caller still holds it. ReadToEnd keeps the original line
                    // breaks, so the write-back reproduces the file text.
                    StreamReader reader = new StreamReader(filename, Encoding.GetEncoding(1252));
                    string text = reader.ReadToEnd();
                    reader.Close();

                    // The old entry is removed first so that Add never meets an existing key for
                    // this terminal.
                    if (clsVariablen.saveInstFile.Contains(ws))
                    {
                        clsVariablen.saveInstFile.Remove(ws);
                    }

                    clsVariablen.saveInstFile.Add(ws, text);

                }
            }
            catch (Exception ex)
            {
                WriteLog.WriteLogFile(ex.Message + " " + filename);
            }
        }

        #region Properties
        /// <summary>
        /// Returns the list created by the most recent reading method, whichever terminal or file
        /// that was.
        /// </summary>
        public static System.Collections.Generic.List<string> List
        {
            get { return list; }
        }

        /// <summary>
        /// Stored here for callers; no method in this class reads it.
        /// </summary>
        public static frmOM FrmOM
        {
            get { return _frmOM; }
            set { _frmOM = value; }
        }
        #endregion

       

        #region ReadGalvoniaArtikelFileMenuCard
        /// <summary>
        /// Maps key number to GalvoniaArtikelMenu from the lines after the GALVONIA-TASTEN header.
        /// Each line is "key type value", separated by single spaces.
        /// </summary>
        public static Hashtable ReadGalvoniaArtikelFileMenuCard(string ws)
        {
            // Stays false until the header line, so everything before the header, including blank
            // lines, is ignored.
            bool isHead = false;
          
            blisteinlesen = false;

            // Unlike the txt paths, ws is not trimmed here, so a padded id looks for a differently
            // named ini file.
            string pathstring = clsVariablen.GetPathOM + "galvonia-tasten" + ws + ".ini";
           
            Hashtable tablemenucard = new Hashtable();

            try
            {
                if (File.Exists(pathstring))
                {

                    sr = new StreamReader(pathstring, Encoding.GetEncoding(1252));

                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // A line starting with REM, in any case, is a comment and skipped.
                        if (line.Trim().ToUpper().StartsWith("REM"))
                        {
                            continue;
                        }

                        // The header line itself is not parsed, because isHead is set only after
                        // this check in the same pass.
                        if (isHead)
                        {
                            if (line != string.Empty)
                            {
                                // Splitting on single spaces keeps empty fields: "12  K X" gives
                                // {"12", "", "K", "X"}, which is stored as type "" and value "K".
                                string[] tasteninfo = line.Split(' ');
                                // A line with fewer than three fields is skipped; a key number seen
                                // twice takes the later line, as the handheld's key link does.
                                if (tasteninfo.Length > 2) tablemenucard[tasteninfo[0].Trim()] = new GalvoniaArtikelMenu(tasteninfo[1].Trim(), tasteninfo[2].Trim());
                                
                            }
                        }

                        // This is a case-sensitive substring test, so any line containing the
                        // header text, such as one in brackets, starts the key section.
                        if (line.Contains("GALVONIA-TASTEN"))
                        {
                            isHead = true;
                        }
                    }

                }
                else
                    return new Hashtable();

            }
            catch (Exception ex)
            {
                // After an exception, the table is returned with the keys parsed up to the failing
                // line.
                WriteLog.WriteLogFile(ex.Message + " " + pathstring);
            }
            finally
            {
                if (sr != null) sr.Close();
            }

            return tablemenucard;
        }

        #endregion

        #region ReadBuDisp
        /// <summary>
        /// Returns every line of BU&lt;ws&gt;.txt, with no markers and no head split, and leaves
        /// the file in place. A missing file gives an empty list, and an exception gives the lines
        /// read so far.
        /// </summary>
        public static List<string> ReadBuDisp(string ws)
        {
            blisteinlesen = false;

            string pathstring = clsVariablen.GetPath + "BU" + ws.Trim() + ".txt";
            list = new List<string>();

            try
            {
                if (File.Exists(pathstring))
                {
                    sr = new StreamReader(pathstring, Encoding.GetEncoding(1252));
                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                       list.Add(line);
                    }

                }
                else
                    return list;

            }
            catch (Exception ex)
            {
                WriteLog.WriteLogFile(ex.Message + " " + pathstring);
                return list;
            }
            finally
            {
                if (sr != null ) sr.Close();
            }

            return list;
        }

        #endregion


        #region ReadGalvoniaArtikelFileMenuCardMACRO
        /// <summary>
        /// Turns the key section of the ini file into device calls. The device is opened,
        /// printoem("a") is sent, and then each qualifying line becomes a Keylink. After the
        /// twentieth link the device is reopened once with printoem("f"), and it is closed at the
        /// end. Nothing is sent when the file is missing.
        /// </summary>
        public static void ReadGalvoniaArtikelFileMenuCardMACRO(string ws, GalvoniaDevice _OD)
        {
            bool isHead = false;

            blisteinlesen = false;

            string pathstring = clsVariablen.GetPathOM + "galvonia-tasten" + ws + ".ini";

            int rowcount = 0;
            bool issecondheadnecessary = false;
         

            try
            {
                if (File.Exists(pathstring))
                {

                    sr = new StreamReader(pathstring, Encoding.GetEncoding(1252));

                    string line = string.Empty;
                    // Opened only after the file is known to exist and before the first line is
                    // read, so the device stays open for the whole pass.
                    _OD.FrmOM.axOman.opendevice(_OD.Serial, 44);
                    _OD.FrmOM.axOman.printoem("a");
                    while ((line = sr.ReadLine()) != null)
                    {

                        

                        if (line.Trim().ToUpper().StartsWith("REM"))
                        {
                            continue;
                        }

                        if (isHead)
                        {
                            // These values are set again on every line and never change, so a K
                            // link always uses 1 + 2 + 4 = 7 and a Z link uses 2.
                            int pageno = 1;
                            int memmapnoperpage = 4;
                            int headerno = 2;
                       

                            if (line != string.Empty)
                            {


                                string[] tasteninfo = line.Split(' ');
                                // Lines with fewer than three fields are skipped without counting
                                // toward the twenty-link limit.
                                if (tasteninfo.Length < 3) continue;

                                // The type field is compared untrimmed and case-sensitively here,
                                // while the Z test below trims it.
                                if (tasteninfo[1] == "K")
                                {
                                    int memmapadress = pageno + headerno + memmapnoperpage;
                                    int linkAdress = 104;

                                    // K entries whose value is BEIL are neither linked nor
                                    // counted.
                                    if (tasteninfo[2].Trim() != "BEIL")
                                    {
                                        _OD.FrmOM.axOman.Keylink(int.Parse(tasteninfo[0]), memmapadress, linkAdress, tasteninfo[2].Trim());
                                        rowcount++;
                                        // rowcount covers both K and Z links, so the reopen
                                        // happens on the twentieth link of either kind.
                                        // issecondheadnecessary keeps it from repeating at link 21
                                        // and later.
                                        if (rowcount > 19 && !issecondheadnecessary)
                                        {
                                            issecondheadnecessary = true;
                                            _OD.FrmOM.axOman.closedevice(_OD.Serial);
                                            _OD.FrmOM.axOman.opendevice(_OD.Serial, 44);
                                            _OD.FrmOM.axOman.printoem("f");
                                        }
                                    }
                                }
                                else
                                {
                                    if (tasteninfo[1].Trim() == "Z")
                                    {
                                        // Only these six function names are linked, each with
                                        // empty text; any other Z entry is ignored.
                                        switch (tasteninfo[2].Trim().ToUpper())
                                        {
                                            case "SA-RG":
                                            case "W-BON":
                                            case "BAR":
                                            case "MB":
                                            case "STORNO":
                                            case "SA-NR":

                                                int memmapadress = headerno;
                                                int linkAdress = 104;

                                                _OD.FrmOM.axOman.Keylink(int.Parse(tasteninfo[0]), memmapadress, linkAdress,string.Empty);
                                                rowcount++;
                                                if (rowcount > 19 && !issecondheadnecessary)
                                                {
                                                    issecondheadnecessary = true;
                                                    _OD.FrmOM.axOman.closedevice(_OD.Serial);
                                                    _OD.FrmOM.axOman.opendevice(_OD.Serial, 44);
                                                    _OD.FrmOM.axOman.printoem("f");
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }


                            }
                        }

                        if (line.Contains("GALVONIA-TASTEN"))
                        {
                            isHead = true;
                        }
                    }
                    // Closes the device only after the last line; a missing file never opens it.
                    _OD.FrmOM.axOman.closedevice(_OD.Serial);
                }

               

            }
            catch (Exception ex)
            {
                // A line that fails (e.g. a key number that is no number) still closes the device.
                _OD.FrmOM.axOman.closedevice(_OD.Serial);
                WriteLog.WriteLogFile(ex.Message + " " + pathstring);
            }
            finally
            {
                if (sr != null) sr.Close();
            }

            
        }

        #endregion

        #region ReadGalvoniaArtikelFile
        /// <summary>
        /// Loads the data lines that follow REFRESH-ARV in arv&lt;ws&gt;.txt into List and leaves
        /// the file in place. The two head lines are collected locally and then discarded. It
        /// returns false only when the file is missing; after a logged exception it still returns
        /// true.
        /// </summary>
        public static bool ReadGalvoniaArtikelFile(string ws)
        {
            blisteinlesen = false;

            // This is the copy that CopyArtikelFile makes under the same GetPath prefix and
            // trimmed ws.
            string pathstring = clsVariablen.GetPath + "arv" + ws.Trim() + ".txt";
            string[] textarr = new string[] { string.Empty, string.Empty };
            list = new List<string>();

            try
            {
                if (File.Exists(pathstring))
                {
                    int linescount = 0;

                    sr = new StreamReader(pathstring, Encoding.GetEncoding(1252));

                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        //Zeilen von PC.exe
                        if (blisteinlesen)
                        {
                            list.Add(line);
                        }
                        else
                        {
                            // As in ReadGalvoniaFile, lines past the two slots of textarr are
                            // dropped until the REFRESH-ARV marker.
                            if (linescount <= 1)
                            {
                                textarr[linescount] = line;
                                linescount++;
                            }
                        }

                        if (line.Trim().ToUpper() == "REFRESH-ARV")
                        {
                            blisteinlesen = true;
                        }
                        
                    }
              
                   
                }
                else
                    return false;

            }
            catch (Exception ex)
            {
                WriteLog.WriteLogFile(ex.Message + " " + pathstring);
            }
            finally
            {
                if (sr != null ) sr.Close();
                // Cleared here as well, so the next reader starts in head mode even if an
                // exception interrupted this one.
                blisteinlesen = false;
            }

            return true;
        }

        #endregion

        #region Löscht alle Sav-Files im Ordem-Verzeichnis
        /// <summary>
        /// Löscht alle .sav-Files im Verzeichnis
        /// </summary>
        public static void DeleteFiles()
        {
            string path;

            if (clsVariablen.Path.Length > 0)
            {
                path = clsVariablen.Path + "\\";
            }
            else
            {
                path = Environment.CurrentDirectory + "\\";
            }

            // Only the folder itself is scanned, not subfolders. The method has no try block, so a
            // failing delete throws to the caller.
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);

                // The extension is lower-cased first, so ".SAV" and ".sav" are both deleted.
                if (fi.Extension.ToLower() == ".sav")
                {
                    File.Delete(file);
                }
            }
        }
        #endregion

        /// <summary>
        /// Removes the outbound file for one terminal under the same Path fallback as the one-line
        /// writer, which also releases a writer waiting on that path.
        /// </summary>
        public static void DeleteOMPCFile(string ws)
        {
            string path = string.Empty;
            string filepath = string.Empty;
            if (clsVariablen.Path.Length > 0)
            {
                path = clsVariablen.Path + "\\";
            }
            else
            {
                path = Environment.CurrentDirectory + "\\";
            }

           

            try
            {
        
                    // The upper-case name still matches the om-pc file the writer creates, because
                    // Windows file names are case-insensitive by default.
                    filepath = path + "OM-PC" + ws.Trim() + ".txt";
                    
                    if (File.Exists(filepath)) File.Delete(filepath);
         
            }
            catch (Exception ex)
            {
                WriteLog.WriteLogFile(ex.Message + " " + filepath);
            }
        }

        #region Buffer
        /// <summary>
        /// Restores the instruction text that CopyInstFile buffered as a fresh pc-om&lt;ws&gt;.txt,
        /// so the next ReadGalvoniaFile processes it again. The buffer entry is removed before
        /// writing, so each buffered text can be restored at most once.
        /// </summary>
        public static void CopyGalvoniaSaveFileToOriginal(string ws)
        {
            string pathstring = clsVariablen.GetPath + "pc-om" + ws.Trim() + ".txt";
            string text = string.Empty;

            try
            {
                WriteLog.WriteLogFile("WriteSaveBufferBack " + ws);

                if (clsVariablen.saveInstFile.Contains(ws))
                {
                    text = (string)clsVariablen.saveInstFile[ws];
                    clsVariablen.saveInstFile.Remove(ws);
                    WriteLog.WriteLogFile("SaveBuffer exits Und Removed OK " + ws);
                }
                else
                {
                    WriteLog.WriteLogFile("No SaveBuffer exists " + ws);
                    return;
                }

                // A null or empty buffer writes nothing, and the entry has already been removed by
                // this point.
                if (string.IsNullOrEmpty(text))
                {
                    WriteLog.WriteLogFile("SaveBuffer null or empty " + ws);
                    return;
                }

                // Write rather than WriteLine adds no extra line break, so the file matches the
                // text read by ReadToEnd. Any existing pc-om file for the terminal is overwritten.
                StreamWriter writer = new StreamWriter(pathstring, false, Encoding.GetEncoding(1252));
                writer.Write(text);
                writer.Close();
                WriteLog.WriteLogFile("SaveBuffer written OK " + ws + " " + pathstring);

            }
            catch (Exception ex)
            {
                WriteLog.WriteLogFile(ex.Message + " " + pathstring);
            }
        }

        #endregion
    }
}
