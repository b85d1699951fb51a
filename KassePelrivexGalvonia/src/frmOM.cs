/*
 * Connects handheld ordering devices, reached through the axOman driver control on one COM port,
 * to a till that exchanges instructions with them through one pc-om<ws>.txt file per workstation.
 * The constructors read an ini that maps three-character workstation names to device serials, Load
 * opens the port, and Shown starts a 10 ms timer that polls those files. EvaluatePCOM turns each
 * instruction into a state change on the matching GalvoniaDevice, followed by CreateMask or
 * HandleDaten, and replies through GalvoniaFilePCOM.WriteGalvoniaFile. Driver events (power-on,
 * touch, list, keyboard, numpad, message box, card, fax, telegram) are routed by serial through
 * HashGalvonia to the same device objects. A device stopped with the button is flagged
 * AbortGalvonia, so the timer sends its later instructions to EvaluatePCOMExit, which answers them
 * with fixed replies until STOP-OK removes the device.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AxEldaTor;
using KassePelrivexGalvonia.Properties;
using EldaTor;

#endregion

namespace KassePelrivexGalvonia {
  public partial class frmOM : Form {
    #region Variable Declaration

    /// <summary>
    /// Stays false while the window is only being hidden. The tray menu's Beenden sets it before
    /// Application.Exit, so frmOM_FormClosing lets that close go through instead of hiding the form
    /// and cancelling.
    /// </summary>
    private bool bExit = false;
    /// <summary>
    /// Read from the ini in either parameterized constructor (a readonly field may still be
    /// assigned there). It is copied into each device's OMDaten.ShowArtikelNummerInList on every
    /// power-on.
    /// </summary>
    private readonly bool bshowArtikelNummerInList = false;
    /// <summary>
    /// The lowest driver version accepted. Both parameterized constructors compare it with
    /// axOman.version(); a lower version only raises a message box, and startup continues.
    /// </summary>
    private readonly float minDriverVersion = 3.995f;
    /// <summary>
    /// Set only by the parameterized constructors and passed with comPort to axOman.initialize in
    /// frmOM_Load. A form built with the parameterless constructor keeps 0 for both.
    /// </summary>
    private int baudRate;
    private int comPort;
    /// <summary>
    /// Serial (boxed int) to GalvoniaDevice. An entry is added on a device's first power-on and
    /// removed only by STOP-OK in EvaluatePCOMExit. Power-off and NAK timeouts leave it in place,
    /// so a device keeps its object and OMDaten across restarts.
    /// </summary>
    private Hashtable HashGalvonia;
    /// <summary>
    /// Serials stopped through btnOmDelete, each mapped to its workstation name. The table is
    /// created on first use, and a serial is removed again when that device powers on, so it can be
    /// stopped once per power cycle.
    /// </summary>
    private Hashtable HashGalvoniaStopped;
    /// <summary>
    /// Workstation names from the ini, in ini order. OMTimer_Tick walks them on every tick, and a
    /// null entry ends that tick's scan early.
    /// </summary>
    private string[] arWS;
    /// <summary>
    /// Workstation name (string) to serial (int). Keys are checked when a workstation is chosen in
    /// the combo box or a folder is scanned. Values are checked on power-on, so a serial missing
    /// from the ini is logged and ignored.
    /// </summary>
    private Hashtable hashSerial;
    /// <summary>
    /// The state of the last device EvaluatePCOM handled, whichever device that was. Both power-on
    /// handlers apply it to a device that is already known, so one device's last screen can become
    /// another's starting state.
    /// </summary>
    private IGalvoniaState aktState;
    /// <summary>
    /// From the ini. It enables the per-instruction log lines in EvaluatePCOM and
    /// EvaluatePrinterFiles, and the driver history call in the constructors.
    /// </summary>
    private bool LogFunctionON = false;
    /// <summary>
    /// Set to a 10 ms interval in InitializeComponent and enabled only in frmOM_Shown. No
    /// instruction file is read before the form has loaded and the port has been initialized.
    /// </summary>
    private System.Windows.Forms.Timer OMTimer;
    // Serials of the devices whose next SHOW-DBOXBONIEREN takes the pre-key shortcut.
    private readonly HashSet<int> vorschalttaste = new HashSet<int>();
    /// <summary>
    /// Three-digit numbers of WSnnn folders under the till path that are not configured
    /// workstations. For these, each tick reads only printer instructions. The list stays null
    /// until frmOM_Load builds it.
    /// </summary>
    private List<string> listKassenWsnr = null;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Shows the instruction traffic reported by GalvoniaFilePCOM.GalvoniaFileEvent. The handler
    /// clears it once it holds more than 25 lines.
    /// </summary>
    public ListView lstInstr;

    private NotifyIcon notifyIcon1;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem öffnenToolStripMenuItem;
    private ToolStripMenuItem beendenToolStripMenuItem;
    private PictureBox pb1;
    private Label label2;
    private Label label1;
    private Label lblVersion;
    /// <summary>
    /// Holds the configured workstation names plus the placeholder text "Galvonia". btnOmDelete
    /// acts only on a real three-character name.
    /// </summary>
    private ComboBox cboOm;
    private Button btnOmDelete;
    /// <summary>
    /// The driver control. Every device event arrives through it, and the handlers call abortdevice
    /// on it when processing an event throws.
    /// </summary>
    public AxOman axOman;
    private Label lblOcxVersion;

    #endregion Variable Declaration

    #region Constructor

    /// <summary>
    /// Base constructor. Both parameterized constructors call it first, so the controls exist
    /// before they fill cboOm or query the driver version. It subscribes the log and file-traffic
    /// handlers and sets process-wide values.
    /// </summary>
    public frmOM() {
      try {
        InitializeComponent();

        WriteLog.LogFileHandler += WriteLog_LogFileHandler;
        GalvoniaFilePCOM.GalvoniaFileEvent += GalvoniaFilePCOM_GalvoniaFileEvent;

        // The process's current directory becomes the program folder, so relative file names used
        // later, such as the driver error log name, resolve there and not in the directory the
        // program was started from.
        Environment.CurrentDirectory = Application.StartupPath;
        // clsVariablen.schweiz is static: a current region of "CH" sets it true and any other
        // region sets it false. Every constructed form overwrites the value.
        if (System.Globalization.RegionInfo.CurrentRegion.Name == "CH") {
          clsVariablen.schweiz = true;
        }
        else {
          clsVariablen.schweiz = false;
        }
      }
      catch (Exception ex) {
        MessageBox.Show(ex.Message + " " + ex.Source + " " + ex.TargetSite);
        WriteLog.WriteLogFile(ex.Message + " " + ex.Source + " " + ex.TargetSite);
      }
    }

    /// <summary>
    /// Reports true only when the platform is Win32NT with version 5.0. It is used in
    /// axOman_FAXReceived2 to choose how the signature bitmap is written. Any exception is logged
    /// and counts as false.
    /// </summary>
    public bool IsWin2000() {
      try {
        // Get operating system information.
        OperatingSystem os = Environment.OSVersion;

        // Assume that we are running on an unrecognized system.
        string sName = string.Empty;

        // Determine whether the OS is a Win32NT system and running Windows 2000.
        if (os.Platform == PlatformID.Win32NT) {
          // Only major version 5 is examined. For example, 5.1 reaches case 1, breaks out of the
          // switch and returns false, while 6.x or 10.x never enter the switch and also return
          // false.
          if (os.Version.Major == 5) {
            switch (os.Version.Minor) {
              case 0:
                sName = "Windows 2000";
                return true;
              case 1:
                sName = "Windows XP";
                break;
              case 2:
                sName = "Windows Server 2003";
                break;
            }
          }
        }
        return false;
      }
      catch (Exception ex) {
        WriteLog.WriteLogFile("isWin2000 " + ex.Message);
        return false;
      }
    }


    /// <summary>
    /// Sets up a form for one COM port and baud rate using the ini file named in
    /// Settings.Default.Galvonia. Static collections in clsVariablen are replaced here, so building
    /// a second form resets the shared state for the first one as well.
    /// </summary>
    public frmOM(int com, int baud) : this() {
      try {
        clsVariablen.oldVersion = false;
        clsVariablen.saveInstFile = new Hashtable();
        clsVariablen.saveLastInst = new Hashtable();
        baudRate = baud;
        comPort = com;
        HashGalvonia = new Hashtable();
        // Reads the ini once. Its workstation array and name-to-serial table feed arWS, hashSerial
        // and cboOm below, and the same path is stored in clsVariablen._GalvoniaIniFileName.
        var readini = new clsReadIni(Application.StartupPath + "\\" + Settings.Default.Galvonia);
        clsVariablen._GalvoniaIniFileName = Application.StartupPath + "\\" + Settings.Default.Galvonia;
        arWS = readini.WSArray;
        hashSerial = readini.HashWSOM;
        // Null entries in the ini's workstation array are left out of the combo box but stay in
        // arWS, where OMTimer_Tick stops its scan at the first one.
        foreach (string str in arWS) {
          if (str != null) cboOm.Items.Add(str);
        }
        // The placeholder is not a three-character name, so btnOmDelete does nothing until the
        // user picks a real workstation.
        cboOm.Text = "Galvonia";
        LogFunctionON = readini.LogFunktion;
        clsVariablen.UseMrtReport = readini.UseMrtReport;
        clsVariablen.Path = readini.Path;
        clsVariablen.PathOM = readini.PathOM;
        // Fresh control lists, one per device from its first power-on.
        clsVariablen.KontrollListe = new Dictionary<int, List<GalvoniaBonierung>>();
        clsVariablen.hashPrinterSNR = readini.HashPrinterSNR;
        clsVariablen.hashPrinterHandles = new Hashtable();

        // version() is called again for the message and for lblVersion. The check only warns, and
        // initialization continues with the older driver.
        if (axOman.version() < minDriverVersion) {
          MessageBox.Show("Sie verwenden eine falsche Version " + axOman.version() +
                          " es wird die Version 3.995 benötigt");
        }
        // Driver history is enabled at level 3 only when the ini switches logging on.
        if (LogFunctionON) axOman.dhistory(3);

        lblVersion.Text = "Version: " + Resources.Version + " Treiber-Version: " + axOman.version();
        WriteLog.WriteLogFile(lblVersion.Text);
        // An empty Path in the ini selects the default server folder and the program folder for
        // PathOM, and sets DoNotCheckKasseStart false. Any configured path sets it true.
        if (readini.Path == string.Empty) {
          clsVariablen.Path = "C:\\MFSERVER";
          clsVariablen.PathOM = Application.StartupPath;
          clsVariablen.DoNotCheckKasseStart = false;
        }
        else {
          clsVariablen.DoNotCheckKasseStart = true;
        }
        bshowArtikelNummerInList = readini.ShowArtikelNummerInList;
        clsVariablen.HeaderList = readini.HeaderList;
        clsVariablen.ShowDboxRedispAlt = false;
        // The form is placed in a static field, so other classes reach this instance through
        // clsVariablen.
        clsVariablen.frmOM = this;
      }
      catch (Exception ex) {
        MessageBox.Show(ex.Message + " " + ex.Source + " " + ex.TargetSite);
        WriteLog.WriteLogFile(ex.Message + " " + ex.Source + " " + ex.TargetSite);
      }
    }

    /// <summary>
    /// Same setup as the constructor above, but the ini is chosen by number. For example, "2" gives
    /// galvonia2.ini in the program folder.
    /// </summary>
    public frmOM(int com, int baud, string galvoniaIniNumber) : this() {
      // Performs the same steps as the constructor above. The only difference is that the ini file
      // name is built from the given number.
      try {
        clsVariablen.oldVersion = false;
        clsVariablen.saveInstFile = new Hashtable();
        clsVariablen.saveLastInst = new Hashtable();
        baudRate = baud;
        comPort = com;
        HashGalvonia = new Hashtable();
        string iniName = Application.StartupPath + "\\galvonia" + galvoniaIniNumber + ".ini";
        clsVariablen._GalvoniaIniFileName = iniName;
        var readini = new clsReadIni(clsVariablen._GalvoniaIniFileName);
        arWS = readini.WSArray;
        hashSerial = readini.HashWSOM;
        foreach (string str in arWS) {
          if (str != null) cboOm.Items.Add(str);
        }
        cboOm.Text = "Galvonia";
        LogFunctionON = readini.LogFunktion;
        clsVariablen.UseMrtReport = readini.UseMrtReport;
        clsVariablen.Path = readini.Path;
        clsVariablen.PathOM = readini.PathOM;
        clsVariablen.KontrollListe = new Dictionary<int, List<GalvoniaBonierung>>();
        clsVariablen.hashPrinterSNR = readini.HashPrinterSNR;
        clsVariablen.hashPrinterHandles = new Hashtable();

        // As in the other constructor, a driver older than minDriverVersion only produces a
        // warning.
        if (axOman.version() < minDriverVersion) {
          MessageBox.Show("Sie verwenden eine falsche Version " + axOman.version() +
                          " es wird die Version 3.995 benötigt");
        }
        if (LogFunctionON) axOman.dhistory(3);
        lblVersion.Text = "Version: " + Resources.Version + " Treiber-Version: " + axOman.version();
        WriteLog.WriteLogFile(lblVersion.Text);
        if (readini.Path == string.Empty) {
          clsVariablen.Path = "C:\\MFSERVER";
          clsVariablen.PathOM = Application.StartupPath;
          clsVariablen.DoNotCheckKasseStart = false;
        }
        else {
          clsVariablen.DoNotCheckKasseStart = true;
        }
        bshowArtikelNummerInList = readini.ShowArtikelNummerInList;
        clsVariablen.HeaderList = readini.HeaderList;
        clsVariablen.ShowDboxRedispAlt = false;
        clsVariablen.frmOM = this;
      }
      catch (Exception ex) {
        MessageBox.Show(ex.Message + " " + ex.Source + " " + ex.TargetSite);
        WriteLog.WriteLogFile(ex.Message + " " + ex.Source + " " + ex.TargetSite);
      }
    }

    #endregion Constructor

    #region General Operations

    /// <summary>
    /// Forwards log events raised through WriteLog.OnLogFileEvent to the log file writer. Every
    /// OnLogFileEvent call in this form ends up here.
    /// </summary>
    private void WriteLog_LogFileHandler(object o, LogFileArgs e) {
      WriteLog.WriteLogFile(e);
    }

    /// <summary>
    /// Takes the lock file, hides the form to the tray, opens the driver on the configured port and
    /// collects extra workstation folders for printer polling. The timer is still off at this
    /// point; frmOM_Shown starts it.
    /// </summary>
    private void frmOM_Load(object sender, EventArgs e) {
      try {
        // Failure to take the lock file is ignored, so the rest of the load still runs.
        // frmOM_FormClosing releases the lock with CloseSperreFile.
        clsHelpFunc.SperreFile();
      }
      catch (Exception ex) {
      }

      try {
        // The form starts hidden and minimized, so only the tray icon is visible. The Öffnen menu
        // item brings the window back.
        Visible = false;
        Hide();
        WindowState = FormWindowState.Minimized;
        notifyIcon1.Icon = Resources.PELRIVEX_A_sig;
        WriteLog.OnLogFileEvent(new object(), new LogFileArgs(nameof(frmOM), nameof(frmOM_Load), nameof(frmOM)));
        // The return code is only logged. No result, including a failure to open the port, stops
        // the load. Codes -7, -5 and -3 are accepted without any log entry.
        int ret = axOman.initialize(comPort, baudRate);
        switch (ret) {
          case -6:
            WriteLog.OnLogFileEvent(new object(),
                                    new LogFileArgs(nameof(frmOM_Load),
                                      "Timer for OCX could not be opened (you will have a windows resource problem in this case)",
                                      nameof(frmOM)));
            break;
          case -2:
            WriteLog.OnLogFileEvent(new object(),
                                    new LogFileArgs(nameof(frmOM_Load),
                                      "Not a valid com port (only comport 1 to 8 are allowed)", nameof(frmOM)));
            break;
          case -4:
            WriteLog.OnLogFileEvent(new object(),
                                    new LogFileArgs(nameof(frmOM_Load),
                                      "Chosen com port could not be opened (may be used by a different software)",
                                      nameof(frmOM)));
            break;
          case -8:
            WriteLog.OnLogFileEvent(new object(),
                                    new LogFileArgs(nameof(frmOM_Load),
                                      "Thread could not be created (you will have a windows resource problem in this case)",
                                      nameof(frmOM)));
            break;
          case 1:
            WriteLog.OnLogFileEvent(new object(),
                                    new LogFileArgs(nameof(frmOM_Load), "Erfolgreich initialisiert",
                                      nameof(frmOM)));
            break;
          case -7:
            break;
          case -5:
            break;
          case -3:
            break;
        }

        // Rebuilt on every load from the folders directly under the till path that start with
        // "WS".
        listKassenWsnr = new List<string>();
        var wsFolders = Directory.GetDirectories(clsVariablen.GetPathOfKasse(true), "WS*",
                                                 SearchOption.TopDirectoryOnly);
        foreach (var folder in wsFolders) {
          // The folder's own name.
          var folderName = Path.GetFileName(folder);
          // Only names of exactly five characters are used: "WS" plus a three-digit number. For
          // example, "WS012" gives "012" and is added unless "012" is a configured workstation.
          // "WS12" fails the length check, and "WSabc" fails the parse.
          if (folderName.Length != 5)
            continue;
          int numTest = 0;
          if (!int.TryParse(folderName.Substring(2, 3), out numTest))
            continue;
          // The number is compared as a string against hashSerial's keys, so "012" matches only a
          // workstation configured as "012". Matching folders are skipped because the main loop
          // already reads their files.
          if (hashSerial.Contains(folderName.Substring(2, 3)))
            continue;
          listKassenWsnr.Add(folderName.Substring(2, 3));
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, nameof(frmOM_Load), ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// On Windows shutdown or after Beenden, the instruction files are deleted and the lock file is
    /// closed. Any other close, such as the window's close box, only hides the form and cancels the
    /// close, so polling continues.
    /// </summary>
    private void frmOM_FormClosing(object sender, FormClosingEventArgs e) {
      try {
        if (e.CloseReason == CloseReason.WindowsShutDown) {
          GalvoniaFilePCOM.DeleteFiles();
          clsHelpFunc.CloseSperreFile();
        }
        else {
          // Cancelling keeps the form, the timer and the driver alive in the tray.
          if (!bExit) {
            Hide();
            e.Cancel = true;
          }
          else {
            GalvoniaFilePCOM.DeleteFiles();
            clsHelpFunc.CloseSperreFile();
          }
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(), new LogFileArgs(nameof(frmOM_FormClosing), ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Reverses the hiding done in Load and Shown, so the traffic list can be seen.
    /// </summary>
    private void öffnenToolStripMenuItem_Click(object sender, EventArgs e) {
      Visible = true;
      Show();
      BringToFront();
      WindowState = FormWindowState.Normal;
    }

    /// <summary>
    /// bExit has to be set before Application.Exit. Otherwise frmOM_FormClosing would treat the
    /// close as a hide and cancel it.
    /// </summary>
    private void beendenToolStripMenuItem_Click(object sender, EventArgs e) {
      bExit = true;

      Application.Exit();
    }

    /// <summary>
    /// The form is hidden again because showing it is part of starting the application. The timer
    /// starts here, so polling begins only after Load has initialized the driver.
    /// </summary>
    private void frmOM_Shown(object sender, EventArgs e) {
      Hide();
      OMTimer.Enabled = true;
    }

    /// <summary>
    /// The combo text must be one of the three-character workstation names; anything else,
    /// including the "Galvonia" placeholder, does nothing. A serial can be stopped only once until
    /// it powers on again, because the power-on handlers remove it from HashGalvoniaStopped.
    /// </summary>
    private void btnOmDelete_Click(object sender, EventArgs e) {
      // The length is checked before Trim. For example, " 12" passes the length test, but it trims
      // to "12", which is not a key, so nothing happens.
      if (cboOm.Text.Length == 3 && hashSerial.Contains(cboOm.Text.Trim())) {
        string ws = cboOm.Text.Trim();
        // hashSerial stores serials as boxed ints, so the cast unboxes the stored value.
        var serialNumber = (int) hashSerial[ws];
        if (HashGalvoniaStopped == null)
          HashGalvoniaStopped = new Hashtable();
        if (HashGalvoniaStopped.Contains(serialNumber)) {
          MessageBox.Show("Galvonia " + ws + "  Serial: " + serialNumber + " wurde schon beendet!");
          return;
        }
        // The serial is recorded before the device is handled, so a second click for the same
        // workstation only shows the message.
        HashGalvoniaStopped.Add(serialNumber, ws);

        // For a known device, AbortGalvonia routes all of its later instruction files to
        // EvaluatePCOMExit. Its current instruction file is deleted, the saved copy is restored,
        // the lock file is closed and the combo box returns to the placeholder.
        if (HashGalvonia.Contains(serialNumber)) {
          var om = (GalvoniaDevice) HashGalvonia[serialNumber];
          om.OMDaten.AbortGalvonia = true;
          GalvoniaFilePCOM.DeleteOMPCFile(om.WS);
          GalvoniaFilePCOM.CopyGalvoniaSaveFileToOriginal(om.WS);
          clsHelpFunc.CloseSperreFile();
          cboOm.Text = "Galvonia";
        }
        else {
          // A workstation whose device has not powered on since start gets the reply STOP2 written
          // to its file directly.
          GalvoniaFilePCOM.WriteGalvoniaFile("STOP2", ws);
        }
      }
    }

    /// <summary>
    /// Adds one line per file exchange: the workstation, the date, the time, the direction and the
    /// text. Lines going in the "PC" direction are highlighted.
    /// </summary>
    private void GalvoniaFilePCOM_GalvoniaFileEvent(object o, GalvoniaFileArgs e) {
      try {
        var lvi = new ListViewItem();
        if (e.Direction == "PC") {
          lvi.BackColor = Color.Turquoise;
          lvi.ForeColor = Color.Black;
        }
        lvi.Text = "WS" + e.WS + " " + DateTime.Now.ToShortDateString() + " " +
                   DateTime.Now.ToShortTimeString() + ": " + e.Direction + "->" + e.Text;

        // The list is cleared completely once it holds more than 25 items. It therefore grows to
        // at most 26 lines and then starts again from one.
        if (lstInstr.Items.Count > 25) lstInstr.Items.Clear();
        lstInstr.Items.Add(lvi);
      }
      catch (Exception ex) {
        WriteLog.WriteLogFile(ex.Message);
      }
    }

    /// <summary>
    /// The connection notice is only logged.
    /// </summary>
    private void axOman_notifyconnection(object sender, EventArgs e) {
      try {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(nameof(axOman_notifyconnection), "Galvonia connected", nameof(frmOM)));
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(nameof(axOman_notifyconnection), ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Logged only for devices already online. A serial not in HashGalvonia throws on the null and
    /// ends in the catch.
    /// </summary>
    private void axOman_DeviceNakTimeout(object sender, _DOmanEvents_DeviceNakTimeoutEvent e) {
      try {
        var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
        if (om.Status == GalvoniaDevice.GalvoniaStatus.Online) {
          WriteLog.OnLogFileEvent(new object(),
                                  new LogFileArgs(nameof(axOman_DeviceNakTimeout), e.serialNumber.ToString(),
                                    nameof(frmOM)));
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(nameof(axOman_DeviceNakTimeout), ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// A device powering off is only logged; it stays in HashGalvonia.
    /// </summary>
    private void axOman_DevicePowerOff(object sender, _DOmanEvents_DevicePowerOffEvent e) {
      try {
        if (HashGalvonia.Contains(e.serialNumber)) {
          WriteLog.OnLogFileEvent(new object(),
                                  new LogFileArgs(nameof(axOman_DevicePowerOff), "PowerOFF", nameof(frmOM)));
        }
      }
      catch (Exception ex) {
        // An exception from the lookup or the log aborts the device in the driver before the error
        // is logged.
        axOman.abortdevice(e.serialNumber);
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(nameof(axOman_DevicePowerOff), ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Handles power-on for the device type that reports its readers through IMaxData. The serial
    /// must be a configured value in hashSerial. The device is either reused from HashGalvonia or
    /// created, and in both cases its data is refreshed before PowerOn.
    /// </summary>
    private void axOman_MAXPowerOn(object sender, _DOmanEvents_MAXPowerOnEvent e) {
      bool boCardSwipe = false;
      bool boCardReader = false;
      bool boISOReader = false;
      bool boLegicReader = false;
      // Serials are compared as boxed ints against hashSerial's values. An unlisted device is
      // logged and gets no device object, so later events for it find nothing in HashGalvonia.
      if (!hashSerial.ContainsValue(e.serialNumber)) {
        WriteLog.WriteLogFile("Diese Seriennummer ist nicht im System hinterlegt: " + e.serialNumber);
        return;
      }

      try {
        // Reading the reader flags runs in its own try block. If it fails, all four flags stay
        // false and power-on still continues below.
        if (((IMaxData) e.maxData).ISOReader) WriteLog.WriteLogFile("IsoReader ist aktiv");
        if (((IMaxData) e.maxData).LegicReader) WriteLog.WriteLogFile("LegicReader ist aktiv");
        if (((IMaxData) e.maxData).CardReader) WriteLog.WriteLogFile("CardReader ist aktiv");
        boCardSwipe = ((IMaxData) e.maxData).CardSwipe;
        boCardReader = ((IMaxData) e.maxData).CardReader;
        boISOReader = ((IMaxData) e.maxData).ISOReader;
        boLegicReader = ((IMaxData) e.maxData).LegicReader;
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "MaxPowerOn - CardReaderAbfrageFehler", ex.Message,
                                  nameof(frmOM)));
      }

      try {
        WriteLog.WriteLogFile("Power on MaxPowerOn " + e.serialNumber);
        // A device already in HashGalvonia keeps its object and its existing OMDaten, so lists
        // such as ListBonierung carry over into the new session.
        if (HashGalvonia.Contains(e.serialNumber)) {
          var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          om.Status = GalvoniaDevice.GalvoniaStatus.Online;
          // aktState belongs to the form, not to the device. A restarting device therefore takes
          // the state of whichever device EvaluatePCOM handled last, and its own power-on state
          // only before any instruction has been handled.
          if (aktState != null) {
            om.SetState(aktState);
          }
          else {
            om.SetState(om.GetPowerOnState);
          }

          // Only the static-macro checksum comes from the device. The other two checksums are
          // reset to 0 on every power-on.
          om.OMDaten.Checksumme1 = ((IMaxData) e.maxData).CheckSumStaticMacros;
          om.OMDaten.Checksumme2 = 0;
          om.OMDaten.Checksumme3 = 0;

          // A static-list checksum of 0 sets the shared ArtikelNichtVorhanden flag. While it is
          // set, SHOW-DBOXTISCHPLAN answers T-AR instead of showing the plan, until REFRESH-ARV
          // clears it.
          clsVariablen.ArtikelNichtVorhanden = ((IMaxData) e.maxData).CheckSumStaticLists == 0;

          // A zero macro checksum passes "MACRO" to PowerOn in Daten. Any other value clears
          // Daten.
          if (om.OMDaten.Checksumme1 == 0)
            om.OMDaten.Daten = "MACRO";
          else
            om.OMDaten.Daten = string.Empty;
          // The "START" marker makes the first SHOW-DBOXBONIEREN after power-on answer T-TI.
          // EvaluatePCOM clears the marker at the end of whichever instruction comes first.
          om.OMDaten.Daten2 = "START";
          om.OMDaten.IsoCardReader = boISOReader;
          om.OMDaten.LegicCardReader = boLegicReader;

          om.OMDaten.ShowArtikelNummerInList = bshowArtikelNummerInList;
          om.PowerOn();
        }
        else {
          // A new device gets its object, a HashGalvonia entry and an empty control list before
          // its OMDaten is filled. It is also removed from HashGalvoniaStopped, so the stop button
          // works for it again.
          var om = new GalvoniaDevice(e.serialNumber, this);

          om.Status = GalvoniaDevice.GalvoniaStatus.Online;

          HashGalvonia.Add(e.serialNumber, om);
          clsVariablen.KontrollListe[e.serialNumber] = new List<GalvoniaBonierung>();

          if (HashGalvoniaStopped != null) {
            if (HashGalvoniaStopped.Contains(e.serialNumber))
              HashGalvoniaStopped.Remove(e.serialNumber);
          }
          om.OMDaten = new GalvoniaDaten();
          om.OMDaten.IsoCardReader = boISOReader;
          om.OMDaten.LegicCardReader = boLegicReader;
          om.OMDaten.ShowArtikelNummerInList = bshowArtikelNummerInList;
          om.OMDaten.Checksumme1 = ((IMaxData) e.maxData).CheckSumStaticMacros;
          om.OMDaten.Checksumme2 = 0;
          om.OMDaten.Checksumme3 = 0;
          // For a device seen for the first time, the flag is set false without looking at
          // CheckSumStaticLists, and Daten and Daten2 keep the defaults of the new GalvoniaDaten.
          clsVariablen.ArtikelNichtVorhanden = false;
          om.PowerOn();
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "MaxPowerOn", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Handles power-on for the device type whose checksums arrive directly in the event arguments.
    /// The flow matches axOman_MAXPowerOn, but no reader flags are set.
    /// </summary>
    private void axOman_DONPowerOn(object sender, _DOmanEvents_DONPowerOnEvent e) {
      if (!hashSerial.ContainsValue(e.serialNumber)) {
        WriteLog.WriteLogFile("Diese Seriennummer ist nicht im System hinterlegt: " + e.serialNumber);
        return;
      }

      try {
        WriteLog.WriteLogFile("Power on DonPowerOn " + e.serialNumber);
        if (HashGalvonia.Contains(e.serialNumber)) {
          var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          om.Status = GalvoniaDevice.GalvoniaStatus.Online;

          om.OMDaten.Checksumme1 = e.checkSumStaticMacros;
          om.OMDaten.Checksumme2 = 0;
          om.OMDaten.Checksumme3 = 0;

          // As on the other power-on path, a static-list checksum of 0 marks the articles as
          // missing for every device, because the flag is shared.
          clsVariablen.ArtikelNichtVorhanden = e.checkSumStaticLists == 0;

          if (om.OMDaten.Checksumme1 == 0)
            om.OMDaten.Daten = "MACRO";
          else
            om.OMDaten.Daten = string.Empty;

          // The last state seen on any device is applied, or its own power-on state when there is
          // none yet.
          om.SetState(aktState ?? om.GetPowerOnState);

          om.OMDaten.Daten2 = "START";

          om.OMDaten.ShowArtikelNummerInList = bshowArtikelNummerInList;
          om.PowerOn();
        }
        else {
          // First power-on of this serial: OMDaten is created before the device is registered.
          // ArtikelNichtVorhanden is cleared without checking the list checksum, and Daten and
          // Daten2 keep their defaults.
          var om = new GalvoniaDevice(e.serialNumber, this);

          om.Status = GalvoniaDevice.GalvoniaStatus.Online;

          om.OMDaten = new GalvoniaDaten();
          om.OMDaten.Checksumme1 = e.checkSumStaticMacros;
          om.OMDaten.Checksumme2 = 0;
          om.OMDaten.Checksumme3 = 0;
          clsVariablen.ArtikelNichtVorhanden = false;
          HashGalvonia.Add(e.serialNumber, om);
          clsVariablen.KontrollListe[e.serialNumber] = new List<GalvoniaBonierung>();
          if (HashGalvoniaStopped != null) {
            if (HashGalvoniaStopped.Contains(e.serialNumber))
              HashGalvoniaStopped.Remove(e.serialNumber);
          }

          om.OMDaten.ShowArtikelNummerInList = bshowArtikelNummerInList;
          om.PowerOn();
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "DonPowerOn", ex.Message, nameof(frmOM)));
      }
    }

    #endregion General Operations

    #region Methods

    /// <summary>
    /// Handles one instruction file for an online device. str[0] is the command and str[1] its
    /// parameter. Each case sets the device's data and state and then calls CreateMask or
    /// HandleDaten, or it only writes a reply. Any exception, such as a missing str[1] or a failed
    /// parse, is logged, and aktState is then not updated.
    /// </summary>
    public void EvaluatePCOM(GalvoniaDevice om) {
      try {
        var str = GalvoniaFilePCOM.ReadGalvoniaFile(om.WS, om);
        // Commands are matched in upper case, so "show-dboxcode" and "SHOW-DBOXCODE" take the same
        // case.
        switch (str[0].ToUpper()) {
          // A liveness check: it is answered OK at once and changes nothing on the device.
          case "TESTGALVONIAEXE":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("TESTGALVONIAEXE", om.WS, "OK");
            break;
          // The parameter is split at '|'. Its first field is a flag string read by position: 0
          // chip retrieval button, 1 Legic data segment, 4 amount display, 5 order card reader, 7
          // receipt sorting. For example, "11001101|5|X" turns all five on, sets the sorting limit
          // to 5 and sets FaxArtikel to "X". Positions 2, 3 and 6 are not read.
          case "INIT":
            // OK is written before parsing. A malformed parameter that throws below has therefore
            // already been acknowledged, and the flags set up to that point remain.
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            var initParameters = str[1].Split('|');
            var param1 = initParameters[0].ToCharArray();
            if (param1[0] == '1')
              om.OMDaten.ShowButtonChipRetr = true;
            else
              om.OMDaten.ShowButtonChipRetr = false;

            // Each flag is read only when the flag string is long enough. A shorter string leaves
            // that flag unchanged on the device.
            if (param1.Length > 1) {
              if (param1[1] == '1') {
                clsVariablen.readLegicDataSegment = true;
              }
              else
                clsVariablen.readLegicDataSegment = false;
            }
            if (param1.Length > 4) {
              if (param1[4] == '1')
                om.OMDaten.ShowBetragBoniersystem = true;
              else
                om.OMDaten.ShowBetragBoniersystem = false;
            }
            if (param1.Length > 5) {
              if (param1[5] == '1')
                om.OMDaten.UseOrdercardReader = true;
              else
                om.OMDaten.UseOrdercardReader = false;
            }

            // With eight or more flag characters, the parameter also needs a third '|' field for
            // FaxArtikel, even when position 7 is '0'. With seven or fewer, FaxArtikel is cleared.
            if (param1.Length > 7) {
              if (param1[7] == '1') {
                om.OMDaten.Bonsortierung = true;
                om.OMDaten.BonSortierungBegrenzung = int.Parse(initParameters[1].Trim());
              }
              else {
                om.OMDaten.Bonsortierung = false;
              }
              om.OMDaten.FaxArtikel = initParameters[2].Trim();
            }
            else {
              om.OMDaten.FaxArtikel = string.Empty;
            }
            break;
          // FILESPERRE and KEINEDATEI only produce a log line. No reply is written and the device
          // is not touched.
          case "FILESPERRE":
            if (LogFunctionON)
              WriteLog.WriteLogFile("FILESPERRE", om.WS, "OK");
            break;
          case "KEINEDATEI":
            if (LogFunctionON)
              WriteLog.WriteLogFile("KEINEDATEI", om.WS, "OK");
            break;
          // Opens the login screen. The one-minute table flag and the end-pressed flag of the
          // functions screen are cleared first, so a new session does not inherit them.
          case "SHOW-DBOXCODE":
            om.OMDaten.TischNachEinerMinuteVerlassen = false;
            om.GetDboxFunktionen.EndPressed = false;
            om.SetState(om.GetAnmeldung);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("DBOXCODE", om.WS, "OK");
            break;
          // The chef screen gets its content from the trimmed parameter in Daten. SHOW-DBOXBDDISP
          // below uses the same state with the marker "SHOWBD".
          case "SHOW-DBOXCHEF":
            om.OMDaten.Daten = str[1].Trim();
            om.SetState(om.GetDboxChef);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("DBOXCHEF", om.WS, "OK");
            break;
          case "SHOW-DBOXBDDISP":
            om.OMDaten.Daten = "SHOWBD";
            om.SetState(om.GetDboxChef);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("ShowDboxbdDisp", om.WS, "OK");
            break;
          // Many refresh cases reply OK only when clsVariablen.oldVersion is true. Both
          // parameterized constructors set it false, so in that setup these cases write no reply
          // of their own.
          case "REFRESH-RETR":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.OMDaten.Retr = str[1].Trim();
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHRETR", om.WS, "OK");
            break;
          case "DEL-DBOXCODE":
            om.KasseAnforderungDBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("DELDBOXCODE", om.WS, "OK");
            break;
          case "REFRESH-KENAME":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            // The operator name is the second '|' field of the parameter. For example, "7|Service"
            // gives "Service". A parameter without '|' throws and is only logged.
            om.OMDaten.Bedienername = str[1].Trim().Split('|')[1];
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHKENAME", om.WS, "OK");
            break;
          // Handled exactly like REFRESH-KENAME, including its log tag.
          case "REFRESH-BEDIENER":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.OMDaten.Bedienername = str[1].Trim().Split('|')[1];
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHKENAME", om.WS, "OK");
            break;
          // Only acknowledged when oldVersion is set; no device data changes.
          case "REFRESH-GANAME":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHGANAME", om.WS, "OK");
            break;
          // The guest list screen is built from the device's current data; nothing is read from
          // the parameter.
          case "SHOW-DBOXGADISP":
            om.SetState(om.GetDboxGaList);
            om.CreateMask();
            break;
          // The table number, voucher and customer number requests do not build a mask. They put
          // the invoice-print state in place and let HandleDaten act on the marker in Daten.
          case "SHOW-DBOXSATINR":
            om.OMDaten.Daten = "SHOW-TISCH";
            om.SetState(om.GetRechnungsDruck);
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWTISCH", om.WS, "OK");
            break;
          case "SHOW-DBOXGUTSCHEINNUMMER":
            om.OMDaten.Daten = "SHOW-GUTSCHEIN";
            om.SetState(om.GetRechnungsDruck);
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWGUTSCHEIN", om.WS, "OK");
            break;
          // Uses the same "SHOW-GUTSCHEIN" marker as the voucher request, but first marks the
          // booking window inactive.
          case "SHOW-DBOXKUNDENNUMMER":
            om.GetBonierfenster.BonierfensterAktiv = false;
            om.OMDaten.Daten = "SHOW-GUTSCHEIN";
            om.SetState(om.GetRechnungsDruck);
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWGUTSCHEIN", om.WS, "OK");
            break;
          case "REFRESH-NAME":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHNAME", om.WS, "OK");
            break;
          // While the shared ArtikelNichtVorhanden flag is set, the table plan is refused with
          // T-AR. Otherwise the message flag is cleared and the plan is shown.
          case "SHOW-DBOXTISCHPLAN":
            if (clsVariablen.ArtikelNichtVorhanden) {
              GalvoniaFilePCOM.WriteGalvoniaFile("T-AR", om.WS);
            }
            else {
              om.OMDaten.MessageEmpfangen = false;
              om.SetState(om.GetTischplan);
              om.CreateMask();
            }
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXTISCHPLAN", om.WS, "OK");
            break;
          // The parameter goes through Daten2 to clsHelpFunc.ShowDboxDiv, which receives the whole
          // device.
          case "SHOW-DBOXDIV":
            om.OMDaten.Daten2 = str[1];
            clsHelpFunc.ShowDboxDiv(om);
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXDIV", om.WS, str[1]);
            break;
          // Only marks the booking window inactive, so a later SHOW-DBOXBONIEREN builds a fresh
          // mask.
          case "DEL-DBOXDIV":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.GetBonierfenster.BonierfensterAktiv = false;
            if (LogFunctionON)
              WriteLog.WriteLogFile("DELDBOXDIV", om.WS, "OK");
            break;
          // The table number must parse as a long. For example, "A12" throws and is only logged,
          // and the old number stays in place.
          case "REFRESH-TINR":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.OMDaten.Tischnummer = long.Parse(str[1]);
            if (LogFunctionON)
              WriteLog.WriteLogFile("TISCHUEBERSPRINGEN", om.WS, str[1]);
            break;
          // Unlike REFRESH-TINR, this case always replies OK, before parsing.
          case "TISCHUEBERSPRINGEN":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.OMDaten.Tischnummer = long.Parse(str[1]);
            if (LogFunctionON)
              WriteLog.WriteLogFile("TISCHUEBERSPRINGEN_ALT", om.WS, str[1]);
            break;
          // All message-box cases pass the command in Daten and the text in Daten2. MsgBoxMode is
          // 12 for RC, 4 for O and 3 for YN, and MSGBoxDaten holds the type word. The user's
          // answer comes back through axOman_MsgBoxClosed, which calls KasseAnforderungMBOX with
          // Y, N, OK or C.
          case "MBOX-RC-Q":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 12;
            om.OMDaten.MSGBoxDaten = "Info";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXRCQ", om.WS, str[1]);
            break;
          case "MBOX-RC-C":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 12;
            om.OMDaten.MSGBoxDaten = "Warning";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXRCC", om.WS, str[1]);
            break;
          case "MBOX-RC-I":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 4;
            om.OMDaten.MSGBoxDaten = "INFO";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXRCI", om.WS, str[1]);
            break;
          case "MBOX-RC-W":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 4;
            om.OMDaten.MSGBoxDaten = "Warning";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXRCW", om.WS, str[1]);
            break;
          case "MBOX-O-W":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 4;
            om.OMDaten.MSGBoxDaten = "Warning";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXOW", om.WS, str[1]);
            break;
          case "MBOX-O-I":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 4;
            om.OMDaten.MSGBoxDaten = "Info";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXOI", om.WS, str[1]);
            break;
          // This variant does not open a message box. It shows the received-message screen with
          // Daten "GS" and the text in Daten2.
          case "MBOX-O-I-X":
            om.OMDaten.Daten = "GS";
            om.OMDaten.Daten2 = str[1];
            om.SetState(om.GetMessageEmpfangen);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXOI", om.WS, str[1]);
            break;
          case "MBOX-O-Q":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 4;
            om.OMDaten.MSGBoxDaten = "Question";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXOQ", om.WS, str[1]);
            break;
          case "MBOX-O-C":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 4;
            om.OMDaten.MSGBoxDaten = "Cancel";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXOC", om.WS, str[1]);
            break;
          case "MBOX-YN-C":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 3;
            om.OMDaten.MSGBoxDaten = "INFO";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXYNC", om.WS, str[1]);
            break;
          case "MBOX-YN-W":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 3;
            om.OMDaten.MSGBoxDaten = "INFO";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXYNW", om.WS, str[1]);
            break;
          case "MBOX-YN-Q":
            om.OMDaten.Daten = str[0];
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.MsgBoxMode = 3;
            om.OMDaten.MSGBoxDaten = "Question";
            om.KasseSetMBOX();
            if (LogFunctionON)
              WriteLog.WriteLogFile("MBOXYNQ", om.WS, str[1]);
            break;
          // A Daten2 of "XXXXX" left by earlier processing is answered T-TI and cleared. Any other
          // value opens the occupied-tables screen.
          case "SHOW-ORDISP":
            if (om.OMDaten.Daten2 == "XXXXX") {
              GalvoniaFilePCOM.WriteGalvoniaFile("T-TI", om.WS);
              om.OMDaten.Daten2 = string.Empty;
              if (LogFunctionON)
                WriteLog.WriteLogFile("SHOWORDISP", om.WS, "T-TI");
            }
            else {
              om.SetState(om.GetBelegteTische);
              om.CreateMask();
              if (LogFunctionON)
                WriteLog.WriteLogFile("SHOWORDISP", om.WS, "OK");
            }

            break;
          case "SHOW-KIDISP":
            om.SetState(om.GetInterneKonten);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXINTERNEKONTEN", om.WS, "OK");
            break;
          case "SHOW-DBOX2BUTTONS":
            om.SetState(om.GetDbox2Buttons);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOX2BUTTONS", om.WS, "OK");
            break;
          // Only acknowledged. The correction screen itself opens with REFRESH-DBOXREDISP or
          // SHOW-REDISP.
          case "SHOW-DBOXREDISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWREDISP", om.WS, "OK");
            break;
          case "REFRESH-DBOXREDISP":
            om.SetState(om.GetRekorr);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHREDEDISP", om.WS, "OK");
            break;
          // Sets the shared ShowDboxRedispAlt flag, which both constructors reset to false, before
          // opening the same correction screen as REFRESH-DBOXREDISP.
          case "SHOW-REDISP":
            clsVariablen.ShowDboxRedispAlt = true;
            om.SetState(om.GetRekorr);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWREDISPALT", om.WS, "OK");
            break;
          // Puts the booking window in place with the list just read from the file. Pending
          // bookings are handed to HandleDaten as GETPOSOFARTIKEL. Otherwise the string request,
          // the article position and the list position are reset and the mask is rebuilt with
          // CreateMaskOK set.
          case "REFRESH-TISCH":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.SetState(om.GetBonierfenster);
            om.OMDaten.OMList = GalvoniaFilePCOM.List;
            if (om.OMDaten.ListBonierung != null) {
              if (om.OMDaten.ListBonierung.Count > 0) {
                om.OMDaten.Daten = "GETPOSOFARTIKEL";
                om.HandleDaten();
                // This break leaves the whole switch, so with pending bookings neither CreateMask
                // nor the log line runs.
                break;
              }
            }
            om.GetBonierfenster.NeedGetString = false;
            om.OMDaten.CreateMaskOK = true;
            om.GetBonierfenster.posOfArtikel = string.Empty;
            om.OMDaten.usePositionOfList = false;
            om.CreateMask();

            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHTISCH", om.WS, "OK");
            break;
          // The same as REFRESH-TISCH, except that RefreshBonierListe is set first.
          case "REFRESH-TISCH-ALL":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.OMDaten.RefreshBonierListe = true;
            om.SetState(om.GetBonierfenster);
            om.OMDaten.OMList = GalvoniaFilePCOM.List;
            if (om.OMDaten.ListBonierung != null) {
              if (om.OMDaten.ListBonierung.Count > 0) {
                om.OMDaten.Daten = "GETPOSOFARTIKEL";
                om.HandleDaten();
                break;
              }
            }
            om.GetBonierfenster.NeedGetString = false;
            om.OMDaten.CreateMaskOK = true;
            om.GetBonierfenster.posOfArtikel = string.Empty;
            om.OMDaten.usePositionOfList = false;
            om.CreateMask();

            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHTISCH", om.WS, "OK");
            break;
          case "REFRESH-TISCH-PGUP":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            // An empty list keeps the previous page, which the file reader has already replaced
            // in OMList, so it is taken back from the booking window.
            if (GalvoniaFilePCOM.List.Count > 0)
              om.OMDaten.OMList = GalvoniaFilePCOM.List;
            else
              om.OMDaten.OMList = om.GetBonierfenster.BonierListe;
            om.SetState(om.GetBonierfenster);
            om.OMDaten.CreateMaskOK = true;
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHTISCHPGUP", om.WS, "OK");
            break;
          case "REFRESH-TISCH-PGDN":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            // The same fallback as the page-up case: an empty list from the file keeps the booking
            // window's current list.
            if (GalvoniaFilePCOM.List.Count > 0)
              om.OMDaten.OMList = GalvoniaFilePCOM.List;
            else
              om.OMDaten.OMList = om.GetBonierfenster.BonierListe;
            om.SetState(om.GetBonierfenster);
            om.OMDaten.CreateMaskOK = true;
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHTISCHPGDN", om.WS, "OK");
            break;
          // No screen is built. The string request is cancelled, CreateMaskOK is set and the
          // serial is flagged, so the next SHOW-DBOXBONIEREN of this device takes the shortcut.
          case "VORSCHALTTASTE":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.GetBonierfenster.NeedGetString = false;
            om.OMDaten.CreateMaskOK = true;
            // Sets the device's pre-key flag.
            vorschalttaste.Add(om.Serial);
            if (LogFunctionON)
              WriteLog.WriteLogFile("Vorschalttaste", om.WS, "OK");
            break;
          // Always replies OK. It requests the comment text at once through GetString and then
          // flags the serial like VORSCHALTTASTE.
          case "KOMMENTAR":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.GetBonierfenster.NeedGetString = false;
            om.GetBonierfenster.GetString(om);
            om.OMDaten.CreateMaskOK = true;
            // Sets the device's pre-key flag.
            vorschalttaste.Add(om.Serial);
            if (LogFunctionON)
              WriteLog.WriteLogFile("Vorschalttaste", om.WS, "OK");
            break;
          // Decides how the booking window is shown after other screens. The order is the pre-key
          // shortcut, the first request after power-on, a pending message, pending bookings and
          // finally a fresh or kept mask. Each branch that breaks skips the ones after it.
          case "SHOW-DBOXBONIEREN":
            // A non-empty parameter must have at least four characters, because position 3 sets
            // IsGangFunktion. For example, "0001" sets it true and "0000" sets it false.
            if (str[1].Trim() != string.Empty) {
              var param = str[1].Trim().ToCharArray();
              if (param[3] == '1')
                om.OMDaten.IsGangFunktion = true;
              else
                om.OMDaten.IsGangFunktion = false;
            }
            om.OMDaten.IsGangEnabled = false;
            // VORSCHALTTASTE or KOMMENTAR makes the next SHOW-DBOXBONIEREN of the same device
            // take this shortcut and clear it.
            // Clears the device's pre-key flag.
            if (vorschalttaste.Remove(om.Serial)) {
              if (om.OMDaten.ListBonierung != null) {
                if (om.OMDaten.ListBonierung.Count > 0) {
                  om.HandleDaten();
                  if (LogFunctionON)
                    WriteLog.WriteLogFile("SHOWDBOXBONIEREN", om.WS, "ListBonierung");
                  break;
                }
              }
              break;
            }
            // The first SHOW-DBOXBONIEREN after power-on is refused with T-TI, and "START" is
            // cleared, so the next request is processed normally.
            if (om.OMDaten.Daten2 == "START") {
              GalvoniaFilePCOM.WriteGalvoniaFile("T-TI", om.WS);
              om.GetBonierfenster.BonierfensterAktiv = false;
              om.OMDaten.Daten2 = string.Empty;
              if (LogFunctionON)
                WriteLog.WriteLogFile("SHOWDBOXBONIEREN", om.WS, "T-TI");
              break;
            }
            // After a received message, T-TI is written but processing goes on. The flag is
            // cleared on the next line whether or not it was set.
            if (om.OMDaten.MessageEmpfangen) {
              GalvoniaFilePCOM.WriteGalvoniaFile("T-TI", om.WS);
              om.GetBonierfenster.BonierfensterAktiv = false;
              if (LogFunctionON)
                WriteLog.WriteLogFile("SHOWDBOXBONIEREN", om.WS, "MessageEmpfangen - T-TI");
            }
            om.OMDaten.MessageEmpfangen = false;
            // Pending bookings, for example ones added from a list, are processed in the booking
            // window before any mask is built.
            if (om.OMDaten.ListBonierung != null) {
              if (om.OMDaten.ListBonierung.Count > 0) {
                om.SetState(om.GetBonierfenster);
                om.HandleDaten();
                if (LogFunctionON)
                  WriteLog.WriteLogFile("SHOWDBOXBONIEREN", om.WS, "ListBonierung");
                break;
              }
            }
            // CreateMaskOK is true when REFRESH-TISCH, a page change, VORSCHALTTASTE or KOMMENTAR
            // prepared the window since the last request. Only when it is false is the mask
            // rebuilt here.
            if (!om.OMDaten.CreateMaskOK) {
              om.SetState(om.GetBonierfenster);
              om.GetBonierfenster.NeedGetString = false;
              om.GetBonierfenster.BonierfensterAktiv = false;
              om.CreateMask();
              if (LogFunctionON)
                WriteLog.WriteLogFile("SHOWDBOXBONIEREN", om.WS, "CreateMaskOK");
            }

            if (om.GetBonierfenster.NeedGetString) {
              om.GetBonierfenster.NeedGetString = false;
              om.GetBonierfenster.GetString(om);
              om.OMDaten.CreateMaskOK = true;
              if (LogFunctionON)
                WriteLog.WriteLogFile("SHOWDBOXBONIEREN", om.WS, "NeedGetString");
            }
            // Whatever path led here, CreateMaskOK ends false. Without a refresh in between, the
            // next request therefore rebuilds the mask.
            om.OMDaten.CreateMaskOK = false;

            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXBONIEREN", om.WS, "ENDE-Break");
            break;
          // The flag is set after the mask is built, so the next SHOW-DBOXBONIEREN answers T-TI.
          case "SHOW-DBOXMESSAGEEMPFANGEN":
            om.OMDaten.OMList = GalvoniaFilePCOM.List;
            om.SetState(om.GetMessageEmpfangen);
            om.CreateMask();
            om.OMDaten.MessageEmpfangen = true;
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXMESSAGEEMPFANGEN", om.WS, "OK");
            break;
          // Always replies OK, then reloads the articles. REFRESH-ARV below also takes the new
          // list from the file, reloads the goods groups and clears ArtikelNichtVorhanden, which
          // lets the table plan open again.
          case "REFRESH-ARE":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            var hlf = new clsHelpFunc(om);
            hlf.LadeArtikelToOM();
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHARE", om.WS, "OK");
            break;
          case "REFRESH-ARV":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.OMDaten.OMList = GalvoniaFilePCOM.List;
            hlf = new clsHelpFunc(om);
            hlf.LadeArtikelToOM();
            hlf.LoadWarengruppen();
            clsVariablen.ArtikelNichtVorhanden = false;
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHARV", om.WS, "OK");
            break;
          // The test data is sent to the device before OK is written back.
          case "SHOW-TESTDISP":
            hlf = new clsHelpFunc(om);
            hlf.SendingTestData();
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          // The guest and operator lists are stored on the device and loaded through a new
          // clsHelpFunc. Only the guest list replies, and only when oldVersion is set.
          case "REFRESH-GA":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            om.OMDaten.GaList = GalvoniaFilePCOM.List;
            var zlhf = new clsHelpFunc(om);
            zlhf.LoadGAToOM();
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESH-GA", om.WS, "OK");
            break;
          case "REFRESH-BD":
            om.OMDaten.BdList = GalvoniaFilePCOM.List;
            zlhf = new clsHelpFunc(om);
            zlhf.LoadBDToOM();
            break;
          // The print list from the file is kept in OMZaList, separate from OMList, before the
          // invoice-print mask is built.
          case "SHOW-DBOXREDRUCK":
            om.OMDaten.OMZaList = GalvoniaFilePCOM.List;
            om.SetState(om.GetRechnungsDruck);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXREDRUCK", om.WS, "OK");
            break;
          // IsAnzahlGaeste stays set on the device after HandleDaten; this case does not reset it.
          case "SHOW-DBOXANZAHLGAESTE":
            om.SetState(om.GetRechnungsDruck);
            om.OMDaten.Daten = "ANZAHLGAESTE";
            om.OMDaten.IsAnzahlGaeste = true;
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXREDRUCK", om.WS, "OK");
            break;
          case "SHOW-DBOXPRODUKTINFO":
            om.GetBonierfenster.BonierfensterAktiv = false;
            om.SetState(om.GetProduktInfo);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXPRODUKTINFO", om.WS, "OK");
            break;
          case "SHOW-DBOXRECHNUNG":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          // Daten and Daten2 are cleared after HandleDaten, so the signature marker does not carry
          // over into the next instruction.
          case "SHOW-DBOXSIGN":
            om.SetState(om.GetRechnungsDruck);
            om.OMDaten.Daten = "SIGN";
            om.OMDaten.Daten2 = str[1];
            om.HandleDaten();
            om.OMDaten.Daten = string.Empty;
            om.OMDaten.Daten2 = string.Empty;
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXSIGN", om.WS, "SIGN");
            break;
          // The HKS screen gets the list from the file and the "HKS" marker before the mask is
          // built.
          case "SHOW-DBOXHKS":
            om.SetState(om.GetDboxHks);
            om.OMDaten.Daten = "HKS";
            om.OMDaten.OMList = GalvoniaFilePCOM.List;
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXHKS", om.WS, "OK");
            break;
          // Daten2 is cleared before "OMG" goes to HandleDaten, so the print run does not see an
          // old parameter.
          case "PRINT-OMG":
            om.OMDaten.Daten2 = string.Empty;
            om.OMDaten.Daten = "OMG";
            om.SetState(om.GetRechnungsDruck);
            om.HandleDaten();
            om.OMDaten.Daten = string.Empty;
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          // Nine cases pass the station name "DS1" to "DS9" to the printer station print.
          // EvaluatePrinterFiles does the same for workstations that have no device.
          case "PRINT-DS1":
            clsHelpFunc.PrintToRFPrinterStation("DS1", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          case "PRINT-DS2":
            clsHelpFunc.PrintToRFPrinterStation("DS2", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          case "PRINT-DS3":
            clsHelpFunc.PrintToRFPrinterStation("DS3", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          case "PRINT-DS4":
            clsHelpFunc.PrintToRFPrinterStation("DS4", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          case "PRINT-DS5":
            clsHelpFunc.PrintToRFPrinterStation("DS5", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          case "PRINT-DS6":
            clsHelpFunc.PrintToRFPrinterStation("DS6", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          case "PRINT-DS7":
            clsHelpFunc.PrintToRFPrinterStation("DS7", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          case "PRINT-DS8":
            clsHelpFunc.PrintToRFPrinterStation("DS8", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          case "PRINT-DS9":
            clsHelpFunc.PrintToRFPrinterStation("DS9", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", om.WS, "OMG");
            break;
          // The parameter and the "FW" marker are available only while the mask is built, and both
          // are cleared afterwards.
          case "SHOW-DBOXFWBETRAG":
            om.OMDaten.Daten2 = str[1];
            om.OMDaten.Daten = "FW";
            om.SetState(om.GetRechnungsDruck);
            om.CreateMask();
            om.OMDaten.Daten = string.Empty;
            om.OMDaten.Daten2 = string.Empty;
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXFWBETRAG", om.WS, "FW");
            break;
          // Only acknowledged when oldVersion is set; no device data changes.
          case "LEERZ":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            if (LogFunctionON)
              WriteLog.WriteLogFile("LEERZ", om.WS, "OK");
            break;
          case "SHOW-DBOXRETRZI":
            // Opens the room retrieval.
            // An empty Daten2 means no card data yet.
            om.OMDaten.Daten2 = string.Empty;
            om.SetState(om.GetRetrZi);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXRETRZI", om.WS, "OK");
            break;
          case "REFRESH-GANAMEZI":
            // Opens the room list.
            // Daten2 is not "BUDISP" here.
            om.OMDaten.Daten2 = string.Empty;
            om.SetState(om.GetZimmerList);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("REFRESHGANAMEZI", om.WS, "OK");
            break;
          case "SHOW-DBOXBUDISP":
            // The booking display takes its list from a separate file, not from
            // GalvoniaFilePCOM.List.
            om.OMDaten.OMList = GalvoniaFilePCOM.ReadBuDisp(om.WS);
            om.OMDaten.Daten2 = "BUDISP";
            om.SetState(om.GetZimmerList);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXBUDISP", om.WS, "OK");
            break;
          // The table functions and split screens take the list just read from the file.
          // SHOW-DBOXSPLITT clears Daten after the mask.
          case "SHOW-DBOXTISCHFUNKTIONEN":
            om.OMDaten.OMList = GalvoniaFilePCOM.List;
            om.SetState(om.GetDboxFunktionen);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXFUNKTIONEN", om.WS, "OK");
            break;
          case "SHOW-DBOXSPLITT":
            om.OMDaten.OMList = GalvoniaFilePCOM.List;
            om.SetState(om.GetDboxSplitten);
            om.CreateMask();
            om.OMDaten.Daten = string.Empty;
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXSPLITT", om.WS, "OK");
            break;
          // The "MB" marker is set only while the split mask is built and is cleared right after.
          case "SHOW-DBOXSPLITTMB":
            om.OMDaten.Daten = "MB";
            om.OMDaten.OMList = GalvoniaFilePCOM.List;
            om.SetState(om.GetDboxSplitten);
            om.CreateMask();
            om.OMDaten.Daten = string.Empty;
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXSPLITTMB", om.WS, "OK");
            break;
          // Uses the "SHOW-TISCH" marker in the split state and goes through HandleDaten, not
          // CreateMask.
          case "SHOW-DBOXTISCHUMBUCHEN":
            om.OMDaten.Daten = "SHOW-TISCH";
            om.SetState(om.GetDboxSplitten);
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXTISCHUMBUCHEN", om.WS, "OK");
            break;
          // The price, quantity-cancel, article-text and fax requests all run in the booking
          // window through HandleDaten, with a marker in Daten.
          case "SHOW-DBOXPREIS":
            om.OMDaten.Daten = "SHOW-PREIS";
            om.SetState(om.GetBonierfenster);
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXPREIS", om.WS, "OK");
            break;
          // The quantity must parse as an int. A non-numeric parameter throws before the state
          // changes.
          case "SHOW-DBOXMENGESTORNO":
            om.OMDaten.Daten = "SHOW-MENGESTORNO";
            om.OMDaten.IMengeStorno = int.Parse(str[1]);
            om.SetState(om.GetBonierfenster);
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWMENGESTORNO", om.WS, "OK");
            break;
          case "SHOW-DBOXARTEXT":
            om.OMDaten.Daten = "SHOW-ARTEXT";
            om.SetState(om.GetBonierfenster);
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXARTEXT", om.WS, "OK");
            break;
          // The trimmed parameter goes into Daten2, and the booking window is marked inactive
          // before HandleDaten.
          case "SHOW-DBOXFAX":
            om.OMDaten.Daten = "SHOW-FAX";
            om.OMDaten.Daten2 = str[1].Trim();
            om.SetState(om.GetBonierfenster);
            om.GetBonierfenster.BonierfensterAktiv = false;
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXFAX", om.WS, "OK");
            break;
          case "SHOW-DBOXBEILAGEN":
            om.SetState(om.GetDboxBeilagen);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXBEILAGEN", om.WS, "OK");
            break;
          // The "BEILAGENGRUPPE" marker is cleared after the mask is built and logged, so it
          // applies to this request only.
          case "SHOW-DBOXBEILAGENGRUPPE":
            om.OMDaten.Daten = "BEILAGENGRUPPE";
            om.SetState(om.GetDboxBeilagen);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXBEILAGEN", om.WS, "OK");
            om.OMDaten.Daten = string.Empty;
            break;
          case "SHOW-DBOXMENGEBEILAGE":
            om.OMDaten.Daten = "SHOW-MENGEBEILAGE";
            om.SetState(om.GetBonierfenster);
            om.HandleDaten();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXBEILAGEN", om.WS, "OK");
            break;
          case "SHOW-DBOXREADCHIP":
            om.SetState(om.GetDboxReadChip);
            om.CreateMask();
            if (LogFunctionON)
              WriteLog.WriteLogFile("SHOWDBOXREADCHIP", om.WS, "OK");
            break;
          // Any unknown command is answered OK and always logged with its text, whether or not
          // logging is switched on.
          default:
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            WriteLog.WriteLogFile("DEFAULT", om.WS, str[0]);
            break;
        }
        // After any instruction the power-on marker is dropped, so "START" survives only until the
        // first instruction after power-on.
        if (om.OMDaten.Daten2 == "START") {
          om.OMDaten.Daten2 = string.Empty;
        }
        // Runs only when no exception was thrown. The recorded state is what a restarting device
        // receives in both power-on handlers.
        aktState = om.GetState();
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "EvaluatePCOM", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Used while a device is being stopped. Every pending instruction gets an immediate neutral or
    /// cancel reply (OK, C, N, T-TI and so on) so the till does not wait on a screen that will
    /// never be shown. STOP-OK finally aborts the device and drops it from HashGalvonia.
    /// </summary>
    public void EvaluatePCOMExit(GalvoniaDevice om) {
      try {
        var str = GalvoniaFilePCOM.ReadGalvoniaFile(om.WS, om);
        // Parsed like EvaluatePCOM. There is no default case, so an unknown command gets no reply
        // from this path.
        switch (str[0].ToUpper()) {
          case "TESTGALVONIAEXE":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "INIT":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "FILESPERRE":
            break;
          case "KEINEDATEI":
            break;
          // The login request is the one answered with STOP. Other screen requests get C, N, T-TI,
          // BUTTON1 or a fixed value.
          case "SHOW-DBOXCODE":
            GalvoniaFilePCOM.WriteGalvoniaFile("STOP", om.WS);
            break;
          case "SHOW-DBOXCHEF":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXBDDISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          // After OK is written, the device is aborted and removed from HashGalvonia. Its serial
          // stays in HashGalvoniaStopped until it powers on again, when it starts as a new device.
          case "STOP-OK":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            clsHelpFunc.AbortGalvonia(om);
            HashGalvonia.Remove(om.Serial);
            // After a stop there is no screen to restore, so the next power-on replays nothing.
            clsVariablen.saveInstFile.Remove(om.WS);
            // Only the local parameter is cleared. The timer's reference and the device object
            // itself are not affected.
            om = null;
            break;
          case "REFRESH-GA":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXBUDISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "REFRESH-RETR":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "DEL-DBOXCODE":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-KENAME":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-GANAME":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXGADISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-NAME":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXTISCHPLAN":
            GalvoniaFilePCOM.WriteGalvoniaFile("T-KE", om.WS);
            break;
          case "SHOW-DBOXDIV":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "DEL-DBOXDIV":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-TINR":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "TISCHUEBERSPRINGEN":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "MBOX-RC-Q":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "MBOX-RC-C":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "MBOX-RC-I":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "MBOX-O-I-X":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "MBOX-RC-W":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "MBOX-O-W":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "MBOX-O-I":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "MBOX-O-Q":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "MBOX-O-C":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "MBOX-YN-C":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "MBOX-YN-W":
            GalvoniaFilePCOM.WriteGalvoniaFile("N", om.WS);
            break;
          case "MBOX-YN-Q":
            GalvoniaFilePCOM.WriteGalvoniaFile("N", om.WS);
            break;
          case "SHOW-ORDISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXHKS":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-KIDISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOX2BUTTONS":
            // The two-button dialog is answered as if the first button had been pressed.
            GalvoniaFilePCOM.WriteGalvoniaFile("BUTTON1", om.WS);
            break;
          case "SHOW-DBOXREDISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-DBOXREDISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-REDISP":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "REFRESH-TISCH":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-TISCH-ALL":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-TISCH-PGUP":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-TISCH-PGDN":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "VORSCHALTTASTE":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "KOMMENTAR":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          // A booking request is refused with T-TI, as after a fresh power-on.
          case "SHOW-DBOXBONIEREN":
            GalvoniaFilePCOM.WriteGalvoniaFile("T-TI", om.WS);
            break;
          case "SHOW-DBOXMESSAGEEMPFANGEN":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "REFRESH-ARE":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "REFRESH-ARV":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXREDRUCK":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXRECHNUNG":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXSIGN":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "PRINT-OMG":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXFWBETRAG":
            // The amount is formatted with D7 and sent with a minus sign. 9999999 already has
            // seven digits, so the reply is "-|9999999".
            const int intbetrag = 9999999;
            var betrag = string.Format("{0:D7}", intbetrag);
            var vorzeichen = "-";
            var erg1 = vorzeichen + "|" + betrag;
            GalvoniaFilePCOM.WriteGalvoniaFile(erg1, om.WS);
            break;
          case "LEERZ":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXRETRZI":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "REFRESH-GANAMEZI":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXTISCHFUNKTIONEN":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXSPLITT":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXTISCHUMBUCHEN":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXFAX":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXPREIS":
            // The price reply is the same seven-digit maximum without a sign: "9999999".
            const int intpreis = 9999999;
            var preis = string.Format("{0:D7}", intpreis);
            GalvoniaFilePCOM.WriteGalvoniaFile(preis, om.WS);
            break;
          case "SHOW-DBOXARTEXT":
            // The article text request is closed with ENDE instead of C.
            GalvoniaFilePCOM.WriteGalvoniaFile("ENDE", om.WS);
            break;
          case "SHOW-DBOXBEILAGEN":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case "SHOW-DBOXBEILAGENGRUPPE":
            if (clsVariablen.oldVersion)
              GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXMENGEBEILAGE":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXREADCHIP":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXMENGESTORNO":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXPRODUKTINFO":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
          case "SHOW-DBOXANZAHLGAESTE":
            GalvoniaFilePCOM.WriteGalvoniaFile("C", om.WS);
            break;
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "EvaluatePCOMExit", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Reads the printer instruction file of a workstation that has no device and passes PRINT-DS1
    /// to PRINT-DS9 to the printer station. Any other command, and any exception, is dropped
    /// without a reply or a log entry.
    /// </summary>
    public void EvaluatePrinterFiles(string ws) {
      try {
        var str = GalvoniaFilePCOM.ReadGalvoniaFilePrinterFile(ws);
        switch (str[0].ToUpper()) {
          case "PRINT-DS1":
            clsHelpFunc.PrintToRFPrinterStation("DS1", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
          case "PRINT-DS2":
            clsHelpFunc.PrintToRFPrinterStation("DS2", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
          case "PRINT-DS3":
            clsHelpFunc.PrintToRFPrinterStation("DS3", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
          case "PRINT-DS4":
            clsHelpFunc.PrintToRFPrinterStation("DS4", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
          case "PRINT-DS5":
            clsHelpFunc.PrintToRFPrinterStation("DS5", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
          case "PRINT-DS6":
            clsHelpFunc.PrintToRFPrinterStation("DS6", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
          case "PRINT-DS7":
            clsHelpFunc.PrintToRFPrinterStation("DS7", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
          case "PRINT-DS8":
            clsHelpFunc.PrintToRFPrinterStation("DS8", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
          case "PRINT-DS9":
            clsHelpFunc.PrintToRFPrinterStation("DS9", ws);
            if (LogFunctionON)
              WriteLog.WriteLogFile("PRINTRECHNUNG", ws, "OMG");
            break;
        }
      }
      catch (Exception) {
      }
    }

    /// <summary>
    /// Reads the file and answers "OK" only for TESTGALVONIAEXE. It returns true just in that case.
    /// </summary>
    private bool EvaluateTest(string ws) {
      try {
        // Uses the overload without a device argument. Any command other than TESTGALVONIAEXE
        // falls through to false without a reply.
        var str = GalvoniaFilePCOM.ReadGalvoniaFile(ws);
        switch (str[0].ToUpper()) {
          case "TESTGALVONIAEXE":
            GalvoniaFilePCOM.WriteGalvoniaFile("OK", ws);

            WriteLog.WriteLogFile(ws + " TestGalvoniaExe -> OK");
            return true;
        }
        return false;
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "EvaluateTest", ex.Message, nameof(frmOM)));
        return false;
      }
    }

    /// <summary>
    /// Called after every timer tick. A non-empty endall.bew in the till folder kills the listed
    /// processes by name, waiting 500 ms after each kill, and then ends this process with exit code
    /// 1. An empty file is ignored.
    /// </summary>
    private void KillPosApps() {
      try {
        // check if endall.bew is generated there is a stop command
        var path = clsVariablen.GetPathOfKasse(false) + "endall.bew";
        if (File.Exists(path)) {
          var pathinfo = new FileInfo(path);
          // Only a file with content triggers the shutdown. A zero-length endall.bew stays in
          // place and is checked again on every tick.
          if (pathinfo.Length > 0) {
            WriteLog.WriteLogFile("EndAll.bew vorhanden -> Alle Applikationen geschlossen.... ");
            // Process names are given without ".exe". Each name may match several processes, and
            // all of them are killed.
            var processes = System.Diagnostics.Process.GetProcessesByName("transfer");
            foreach (var p in processes) {
              WriteLog.WriteLogFile("EndAll.bew vorhanden -> transfer.exe ");
              p.Kill();
              Thread.Sleep(500);
            }

            processes = System.Diagnostics.Process.GetProcessesByName("kassa");
            foreach (var p in processes) {
              WriteLog.WriteLogFile("EndAll.bew vorhanden -> kassa.exe ");
              p.Kill();
              Thread.Sleep(500);
            }
            processes = System.Diagnostics.Process.GetProcessesByName("galvoniasol");
            foreach (var p in processes) {
              WriteLog.WriteLogFile("EndAll.bew vorhanden -> galvoniasol ");
              p.Kill();
              Thread.Sleep(500);
            }
            processes = System.Diagnostics.Process.GetProcessesByName("filialverwaltungtcp");
            foreach (var p in processes) {
              WriteLog.WriteLogFile("EndAll.bew vorhanden -> filialverwaltungtcp.exe ");
              p.Kill();
              Thread.Sleep(500);
            }
            processes = System.Diagnostics.Process.GetProcessesByName("galvonia");
            foreach (var p in processes) {
              WriteLog.WriteLogFile("EndAll.bew vorhanden -> galvonia.exe ");
              p.Kill();
              Thread.Sleep(500);
            }
            // Environment.Exit ends the process at once, without going through frmOM_FormClosing,
            // so that handler's file cleanup does not run on this path.
            Environment.Exit(1);
          }
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(new Exception(), "KillPosApps", ex.Message, "frmMaskeMain"));
      }
    }

    /// <summary>
    /// Runs every 10 ms (OMTimer.Interval). For each configured workstation it looks for its
    /// pc-om&lt;ws&gt;.txt instruction file and hands it to the matching online device. A device
    /// flagged AbortGalvonia gets only canned exit replies.
    /// </summary>
    private void OMTimer_Tick(object sender, EventArgs e) {
      try {
        string path = string.Empty;
        // A null workstation returns from the method, so neither the remaining workstations nor
        // the printer scan run on that tick. The finally block still calls KillPosApps.
        foreach (string ws in this.arWS) {
          if (ws == null)
            return;
          // Device instructions are read from clsVariablen.GetPath, while printer instructions
          // further down come from GetPathOfKasse(false).
          path = clsVariablen.GetPath + "pc-om" + ws + ".txt";
          if (File.Exists(path)) {
            // Each workstation in arWS must be a key in hashSerial. Otherwise unboxing the missing
            // entry throws, and the rest of the tick is abandoned through the catch.
            var serialNumber = (int) hashSerial[ws];
            if (HashGalvonia.Contains(serialNumber)) {
              var om = (GalvoniaDevice) HashGalvonia[serialNumber];
              // Files of workstations whose device is unknown or not online are not evaluated on
              // this tick.
              if (om.Status == GalvoniaDevice.GalvoniaStatus.Online) {
                if (om.OMDaten.AbortGalvonia)
                  EvaluatePCOMExit(om);
                else
                  EvaluatePCOM(om);
              }
            }
          }

          // The printer scan sits inside the workstation loop, so on each tick it runs once per
          // configured workstation. Both printer tables must exist; hashPrinterSNR comes from the
          // ini.
          if (clsVariablen.hashPrinterSNR != null) {
            if (clsVariablen.hashPrinterHandles != null) {
              foreach (var strwsrs in listKassenWsnr) {
                path = clsVariablen.GetPathOfKasse(false) + "pc-om" + strwsrs + ".txt";
                if (File.Exists(path)) {
                  EvaluatePrinterFiles(strwsrs);
                }
              }
            }
          }
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs("OMTimer_Tick", ex.Message, nameof(frmOM)));
      }
      finally {
        KillPosApps();
      }
    }

    /// <summary>
    /// Copies the numpad result into the device's data and hands it to the device. Close reasons 4
    /// and 5 are passed on as an empty input; any other reason passes the typed value.
    /// </summary>
    private void axOman_NumpadClosed(object sender, _DOmanEvents_NumpadClosedEvent e) {
      try {
        if (HashGalvonia.Contains(e.serialNumber)) {
          var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          om.OMDaten.Daten = string.Empty;
          om.OMDaten.Daten2 = string.Empty;
          // In both branches Daten ends as the result: empty for reasons 4 and 5, and e.numInput
          // otherwise.
          if (e.closeReason == 4 || e.closeReason == 5) {
            if (om.OMDaten == null) {
              var daten = new GalvoniaDaten();
              om.OMDaten = daten;
            }
            om.OMDaten.Daten = string.Empty;
          }
          else {
            if (om.OMDaten == null) {
              var daten = new GalvoniaDaten(e.numInput);
              om.OMDaten = daten;
            }
            else {
              om.OMDaten.Daten = e.numInput;
            }
          }
          om.NumpadClosed();
        }
      }
      catch (Exception ex) {
        axOman.abortdevice(e.serialNumber);
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs("axOman_NumpadClosed", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Turns the key that closed the message box into Y, N, OK or C and lets the device write that
    /// answer. Other close reasons do nothing. A serial not in HashGalvonia gives a null device,
    /// which throws and aborts the device.
    /// </summary>
    private void axOman_MsgBoxClosed(object sender, _DOmanEvents_MsgBoxClosedEvent e) {
      try {
        GalvoniaDevice om;
        if (e.closeReason == MSG_BOX_CLOSING_REASONS.MSG_BOX_YES_KEY) {
          om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          om.OMDaten.MSGBoxDaten = "Y";
          om.KasseAnforderungMBOX();
        }
        if (e.closeReason == MSG_BOX_CLOSING_REASONS.MSG_BOX_NO_KEY) {
          om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          om.OMDaten.MSGBoxDaten = "N";
          om.KasseAnforderungMBOX();
        }
        if (e.closeReason == MSG_BOX_CLOSING_REASONS.MSG_BOX_OK_KEY) {
          om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          om.OMDaten.MSGBoxDaten = "OK";
          om.KasseAnforderungMBOX();
        }
        if (e.closeReason == MSG_BOX_CLOSING_REASONS.MSG_BOX_CANCEL_KEY) {
          om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          om.OMDaten.MSGBoxDaten = "C";
          om.KasseAnforderungMBOX();
        }
      }
      catch (Exception ex) {
        axOman.abortdevice(e.serialNumber);
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs("axOman_MsgBoxClosed", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Missing device data is created first. Key code and touch type are then stored for the
    /// device's TouchButtonPressed handling.
    /// </summary>
    private void axOman_TouchButtonPressed(object sender, _DOmanEvents_TouchButtonPressedEvent e) {
      try {
        if (HashGalvonia.Contains(e.serialNumber)) {
          var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          if (om.OMDaten == null)
            om.OMDaten = new GalvoniaDaten();

          om.OMDaten.KeyCode = e.keyCode;
          om.OMDaten.TouchTypes = e.touchType;
          om.TouchButtonPressed();
        }
      }
      catch (Exception ex) {
        axOman.abortdevice(e.serialNumber);
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs("axOman_TouchButtonPressed", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// A closed list needs no action here. Only the exception path would abort the device.
    /// </summary>
    private void axOman_ListClosed(object sender, _DOmanEvents_ListClosedEvent e) {
      try {
      }
      catch (Exception ex) {
        axOman.abortdevice(e.serialNumber);
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs("axOman_ListClosed", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Dispatches on the list's close reason. -2 passes a single selection straight on, and -1
    /// collects booking selections. 1 and 2 finish with key codes 97, 98 or 99, and 255 cancels and
    /// removes the selections collected since the last finish.
    /// </summary>
    private void axOman_ListItemSelected(object sender, _DOmanEvents_ListItemSelectedEvent e) {
      try {
        if (HashGalvonia.Contains(e.serialNumber)) {
          var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          if (om.OMDaten == null) {
            om.OMDaten = new GalvoniaDaten();
          }
          switch (e.closeReason) {
            case -2:
              // Each device has its own control list. It holds the selections gathered since its
              // last finish or cancel, so 255 can take exactly those back out of ListBonierung.
              if (!clsVariablen.KontrollListe.ContainsKey(e.serialNumber))
                clsVariablen.KontrollListe[e.serialNumber] = new List<GalvoniaBonierung>();
              else {
                if (clsVariablen.KontrollListe[e.serialNumber].Count == 0)
                  clsVariablen.KontrollListe[e.serialNumber] = new List<GalvoniaBonierung>();
              }
              om.OMDaten.KeyCode = 0;
              // The driver's index is turned into ListIndex by subtracting one. For example, index
              // 1 gives ListIndex 0.
              om.OMDaten.ListIndex = e.index - 1;
              om.OMDaten.Daten = (string) e.itemData;
              om.OMDaten.BonierMenge = e.multiplier.ToString();
              om.OMDaten.Daten2 = e.listName;
              om.OMDaten.OMKartenZuOrdnung = e.listName;
              om.HandleDaten();
              om.OMDaten.BonFromList = false;
              break;
            // Selections are collected only while the booking window is the current state. The
            // DboxBeilagen state below has its own handling.
            case -1:
              bool aktuelleKarteIstWarengruppenkarte = false;
              if ((om.GetState() == om.GetBonierfenster)) {
                if (om.OMDaten.ListBonierung == null) {
                  om.OMDaten.ListBonierung = new List<GalvoniaBonierung>();
                }
                // Picks from the "WAGR" list add no booking.
                if (e.listName != "WAGR") {
                  foreach (GalvoniaDatenArtikel elem in om.OMDaten.omListWG) {
                    if ((elem.WGKurz == e.listName) && (elem.WGUntergruppeVorhanden)) {
                      aktuelleKarteIstWarengruppenkarte = true;
                      break;
                    }
                  }
                  // A card that opens a goods group with subgroups is navigation, not an article,
                  // so no booking is added for it.
                  if (aktuelleKarteIstWarengruppenkarte) {
                    break;
                  }
                  // Side-dish mode ends when a card other than "BEIL" and other than the last
                  // side-dish card is picked. The last goods group is recorded only outside
                  // side-dish mode. Any card other than the last side-dish card ends the mode as
                  // well.
                  if ((e.listName != "BEIL")
                      && (om.OMDaten.OmBeilageWGaktiv)
                      && (clsVariablen.OMLetzteBeilagenKarte != e.listName)) {
                    om.OMDaten.OmBeilageWGaktiv = false;
                  }
                  if ((e.listName != "BEIL")
                      && (om.OMDaten.OmBeilageWGaktiv == false)) {
                    om.OMDaten.OmLetzteWarengruppe = e.listName;
                  }
                  if (clsVariablen.OMLetzteBeilagenKarte != e.listName) {
                    om.OMDaten.OmBeilageWGaktiv = false;
                  }
                  // A quantity typed earlier wins over the list multiplier. For example,
                  // BonierMenge "3" books 3 even when the multiplier is 1, and an empty
                  // BonierMenge uses the multiplier. A non-numeric quantity throws and aborts the
                  // device.
                  int BonCount = om.OMDaten.BonierMenge.Length > 0 ? int.Parse(om.OMDaten.BonierMenge) : e.multiplier;
                  var bon = new GalvoniaBonierung(e.index - 1, BonCount, e.listName);
                  clsVariablen.KontrollListe[e.serialNumber].Add(bon);
                  // Each selection goes into both the device list and the device's control list.
                  om.OMDaten.ListBonierung.Add(bon);
                  om.OMDaten.BonFromList = true;
                }
              }
              // In the side-dish state, picks from "DBBE" and "DBGR" are passed on with key code
              // 1. Picks from any other list go to TouchMenuCard.
              if ((om.GetState() == om.GetDboxBeilagen)) {
                if (e.listName == "DBBE" || e.listName == "DBGR") {
                  om.OMDaten.KeyCode = 1;
                  om.OMDaten.ListIndex = e.index - 1;
                  om.OMDaten.Daten = (string) e.itemData;
                  om.OMDaten.BonierMenge = e.multiplier.ToString();
                  om.OMDaten.Daten2 = e.listName;
                  om.OMDaten.OMKartenZuOrdnung = e.listName;
                  om.HandleDaten();
                }
                else {
                  om.TouchMenuCard();
                }
              }

              break;
            // Finishing the list sends key code 97 when bookings came from the list, 99 in the
            // booking window and 98 elsewhere. The control list is then emptied, so a later cancel
            // cannot remove these bookings.
            case 1:
              if (om.OMDaten.BonFromList) {
                om.OMDaten.KeyCode = 97;
                om.OMDaten.BonFromList = false;
              }
              else {
                if (om.GetState() == om.GetBonierfenster)
                  om.OMDaten.KeyCode = 99;
                else
                  om.OMDaten.KeyCode = 98;
              }

              om.HandleDaten();
              om.OMDaten.BonFromList = false;
              om.OMDaten.KeyCode = 0;
              clsVariablen.KontrollListe[e.serialNumber] = new List<GalvoniaBonierung>();
              break;
            // Key code 99 is set only when nothing came from the list. Otherwise HandleDaten sees
            // whatever KeyCode held before.
            case 2:
              if (!om.OMDaten.BonFromList)
                om.OMDaten.KeyCode = 99;

              om.HandleDaten();
              om.OMDaten.KeyCode = 0;
              om.OMDaten.BonFromList = false;
              clsVariablen.KontrollListe[e.serialNumber] = new List<GalvoniaBonierung>();
              break;
            // Cancelling removes from ListBonierung each entry the control list collected since
            // the last finish. They are the same objects that case -1 added, so exactly those
            // bookings go, and ExitList is set only while HandleDaten runs.
            case 255:
              if (om.OMDaten.ListBonierung != null) {
                // Both power-on handlers create this device's control list, so a device known in
                // HashGalvonia has an entry here.
                foreach (GalvoniaBonierung entry in clsVariablen.KontrollListe[e.serialNumber]) {
                  om.OMDaten.ListBonierung.Remove(entry);
                }
              }
              om.OMDaten.Daten2 = e.listName;
              om.OMDaten.KeyCode = 99;
              om.OMDaten.ExitList = true;
              om.HandleDaten();
              om.OMDaten.BonFromList = false;
              om.OMDaten.KeyCode = 0;
              om.OMDaten.ExitList = false;
              om.OMDaten.Daten2 = string.Empty;
              clsVariablen.KontrollListe[e.serialNumber] = new List<GalvoniaBonierung>();
              break;
          }
        }
      }
      catch (Exception ex) {
        axOman.abortdevice(e.serialNumber);
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs("axOman_ListItemSelected", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// keyCodes and scanCodes are turned into bytes one per character with code page 1252, and
    /// the two arrays are read by the same index. They are expected to be equally long.
    /// </summary>
    private void axOman_KeybStringInstr(object sender, _DOmanEvents_KeybStringInstrEvent e) {
      try {
        // Code page 1252 maps each character to one byte for these codes.
        var keyCodes = Encoding.GetEncoding(1252).GetBytes(e.keyCodes);
        var scanCodesBytes = Encoding.GetEncoding(1252).GetBytes(e.scanCodes);

        // Empty key and scan codes in mode 0 count as an empty report.
        if (string.IsNullOrEmpty(e.keyCodes) &&
            string.IsNullOrEmpty(e.scanCodes) &&
            e.mode == 0) {
          // An empty report in mode 0 makes the handler open the device, request a string from it
          // and close it again, and nothing else is processed.
          axOman.opendevice(e.serialNumber, 16);
          axOman.getstring(0xFF, 0xFF, 0);
          axOman.closedevice(e.serialNumber);

          WriteLog.WriteLogFile("KeybStringInst: Emtpy Values!!! Getstring ausgelöst!");
          return;
        }
        // Without key codes there is nothing to evaluate.
        if (keyCodes.Length == 0)
          return;

        // Each character position carries one key code and one scan code. Only key codes 17 and 31
        // with a non-zero scan code act, and only for a device in HashGalvonia.
        for (int i = 0; i < keyCodes.Length; i++) {
          if (keyCodes[i] == 17
              && scanCodesBytes[i] > 0
              && HashGalvonia.Contains(e.serialNumber)) {
            var device = (GalvoniaDevice) HashGalvonia[e.serialNumber];

            if (device.GetState() == device.GetDboxBeilagen) {
              device.OMDaten.KeyCode = 99;
              device.TouchMenuCard();
            }

            // In the booking window, scan code 71 becomes key code 14, while 73, 74 and 75 are
            // passed on as they are. For example, scan code 74 sets KeyCode 74 before
            // TouchMenuCard.
            if (device.GetState() == device.GetBonierfenster) {
              if (scanCodesBytes[i] == 71) {
                device.OMDaten.KeyCode = 14;
                device.TouchMenuCard();
              }
              if (scanCodesBytes[i] == 73) {
                device.OMDaten.KeyCode = 73;
                device.TouchMenuCard();
              }
              if (scanCodesBytes[i] == 74) {
                device.OMDaten.KeyCode = 74;
                device.TouchMenuCard();
              }
              if (scanCodesBytes[i] == 75) {
                device.OMDaten.KeyCode = 75;
                device.TouchMenuCard();
              }
            }
            if (device.GetState() == device.GetDboxSplitten) {
              if (scanCodesBytes[i] == 73) {
                device.OMDaten.KeyCode = 73;
                device.TouchMenuCard();
              }
            }
            // Each check calls GetState again, so a state change made by TouchMenuCard above is
            // seen by the checks that follow.
            if (device.GetState() == device.GetTischplan
                || device.GetState() == device.GetRetrZi
                || device.GetState() == device.GetRechnungsDruck) {
              if (scanCodesBytes[i] == 73
                  || scanCodesBytes[i] == 71
                  || scanCodesBytes[i] == 74) {
                device.HandleDaten();
              }
            }
          }

          // Key code 31 selects a menu button in the booking window by its scan code. For example,
          // scan code 12 looks up the key "12" in HashMenuArtikel.
          if (keyCodes[i] == 31
              && scanCodesBytes[i] > 0
              && HashGalvonia.Contains(e.serialNumber)) {
            var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
            if (om.GetState() == om.GetBonierfenster) {
              var scancode = Convert.ToInt32(scanCodesBytes[i]);

              var artikelMenuButton = (GalvoniaArtikelMenu) om.OMDaten.HashMenuArtikel[scancode.ToString()];
              // An unknown button ends the whole handler, so characters after it in the same
              // report are not processed.
              if (artikelMenuButton == null)
                return;
              if (artikelMenuButton.Art == "A") {
                if (om.OMDaten.ListBonierung == null)
                  om.OMDaten.ListBonierung = new List<GalvoniaBonierung>();
                // An article button books quantity 1 when no quantity was typed, and otherwise the
                // typed quantity. It then clears the input, carries the last goods group over into
                // clsVariablen.OMLetzteKarte and resets the main side-dish index.
                if (om.OMDaten.BonierMenge == string.Empty)
                  om.OMDaten.ListBonierung.Add(new GalvoniaBonierung(1, artikelMenuButton.Element));
                else
                  om.OMDaten.ListBonierung.Add(new GalvoniaBonierung(int.Parse(om.OMDaten.BonierMenge),
                                                                     artikelMenuButton.Element));
                om.OMDaten.IncrBonCounter();
                om.OMDaten.Daten = string.Empty;
                om.OMDaten.Daten2 = string.Empty;
                clsVariablen.OMLetzteKarte = om.OMDaten.OmLetzteWarengruppe;
                om.OMDaten.OmLetzteWarengruppe = string.Empty;
                if (om.OMDaten.TiposHauptBeilageIndex >= 0)
                  om.OMDaten.TiposHauptBeilageIndex = -1;
              }
              // Digit and card buttons do not book anything. They hand their element to
              // HandleDaten with the "ZIFFER" or "KARTE" marker.
              if (artikelMenuButton.Art == "Z") {
                om.OMDaten.Daten = "ZIFFER";
                om.OMDaten.Daten2 = artikelMenuButton.Element;
              }

              if (artikelMenuButton.Art == "K") {
                om.OMDaten.Daten = "KARTE";
                om.OMDaten.Daten2 = artikelMenuButton.Element;
                if (om.OMDaten.TiposHauptBeilageIndex >= 0)
                  om.OMDaten.TiposHauptBeilageIndex = -1;
              }
              om.HandleDaten();
            }
            if (om.GetState() == om.GetDboxBeilagen) {
              om.TouchMenuCard();
            }
          }
        }
      }
      catch (IOException ex) {
      }
      catch (Exception ex) {
        // Input and output errors are swallowed without aborting. Any other exception aborts the
        // device and is logged.
        axOman.abortdevice(e.serialNumber);
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "axOman_KeybStringInstr", ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Splits a bitmap into three arrays of one byte per pixel, row by row. Format24bppRgb stores
    /// each pixel as blue, green, red in memory, so array 0 receives the first byte of each pixel,
    /// which is blue. AutoCrop tests all three channels against the same level, so the order does
    /// not affect it.
    /// </summary>
    private byte[][] GetRGB(Bitmap bmp) {
      var bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly,
                                    PixelFormat.Format24bppRgb);
      var ptr = bitmapData.Scan0;

      var pixelCount = bmp.Width*bmp.Height;
      var numBytes2 = bitmapData.Stride*bmp.Height;
      // Rows are padded to the stride. For example, a width of 10 gives 30 bytes of pixels in a
      // 32-byte stride, so padding is 2.
      int padding = bitmapData.Stride - (bmp.Width*3);
      int j = 0;
      int bmpi = 1;

      var Rbyte = new byte[pixelCount];
      var Gbyte = new byte[pixelCount];
      var Bbyte = new byte[pixelCount];

      var rgbValues = new byte[numBytes2];
      Marshal.Copy(ptr, rgbValues, 0, numBytes2);
      for (int i = 0; i < numBytes2 - padding; i += 3) {
        // At the end of each row the index jumps over the padding. With stride 32 and padding 2, i
        // reaches 30 at the end of row 0 and moves to 32, where row 1 begins.
        if (i == (bitmapData.Stride*bmpi) - padding) {
          i += padding;
          bmpi++;
        }
        Rbyte[j] = rgbValues[i];
        Gbyte[j] = rgbValues[i + 1];
        Bbyte[j] = rgbValues[i + 2];
        j++;
      }

      // The bits stay locked only while they are copied; the arrays are independent of the bitmap
      // afterwards.
      bmp.UnlockBits(bitmapData);
      var rgbArray = new byte[3][];
      rgbArray[0] = Rbyte;
      rgbArray[1] = Gbyte;
      rgbArray[2] = Bbyte;

      return rgbArray;
    }

    /// <summary>
    /// Cuts a mostly white image down to its content. It makes one pass over the pixels in row
    /// order, tracking runs of white pixels per row. Left and right come from where white runs end
    /// and begin, and top and bottom from fully white rows next to content.
    /// </summary>
    private Bitmap AutoCrop(Bitmap bmp) {
      byte[][] colorArray = GetRGB(bmp);
      int maxY = bmp.Height - 1;
      int maxX = bmp.Width;
      int top = 0;
      int bottom = maxY;
      int left = bmp.Width;
      int right = 0;
      int lineWidth = 0;
      bool lastRowHadContent = false;
      int threshold = 95;

      for (int i = 0; i < colorArray[0].Length; i++) {
        int x = i%maxX;
        // The row, by integer division. For example, i=25 with maxX=10 gives y=2.
        int y = i/maxX;
        // A pixel counts as white when all three channels reach 95 percent of 255. In integer
        // arithmetic 255*95/100 is 242.
        int whiteLevel = (255*threshold)/100;
        if ((colorArray[0][i] >= whiteLevel)
            && (colorArray[1][i] >= whiteLevel)
            && (colorArray[2][i] >= whiteLevel)) {
          lineWidth++;
          // right moves to the column where a white run starts after content. For example, in a
          // 10-pixel row with content at columns 3 to 5, the run restarting at column 6 sets right
          // to 6.
          right = (x > right) && (lineWidth == 1) ? x : right;
        }
        else {
          // left moves to the first non-white pixel that follows white in its row. In the same
          // example, column 3 sets left to 3, so the crop is columns 3 to 6, four pixels wide.
          left = ((x < left) && (lineWidth >= 1)) ? x : left;
          right = (x == (maxX - 1)) && (lineWidth == 0) ? (maxX - 1) : right;
          lineWidth = 0;
        }
        // lineWidth equals the width only at the last pixel of a fully white row.
        if (lineWidth == maxX) {
          // top follows fully white rows as long as each lies within two rows of the current top.
          // For example, white rows 0 to 3 move top to 3, so the crop starts at the last white row
          // before the content.
          top = (y - top < 3) ? y : top;
          // bottom becomes a fully white row that directly follows a row with content. For
          // example, content in rows 1 and 2 and a white row 3 give bottom 3, and the crop height
          // bottom minus top is 3.
          bottom = (lastRowHadContent && (x == maxX - 1) && (y > top + 1)) ? y : bottom;
        }
        left = ((x == 0) && (lineWidth == 0)) ? 0 : left;
        // When the last row and the row before it both have content, bottom becomes the height, so
        // the crop reaches the image's last row.
        bottom = ((y == maxY) && (x == (maxX - 1)) && (lineWidth != maxX) && lastRowHadContent) ? maxY + 1 : bottom;

        // At the last column of each row, lastRowHadContent records whether the row just finished
        // held any non-white pixel, and lineWidth resets for the next row.
        if (x == (maxX - 1)) {
          lastRowHadContent = lineWidth < maxX;
          lineWidth = 0;
        }
      }
      // Without any white run after content, right stays 0 and becomes the full width. Without any
      // qualifying left edge, left returns to 0.
      right = right == 0 ? maxX : right;
      left = left == maxX ? 0 : left;

      return bmp.Clone(new Rectangle(left, top, right - left + 1, bottom - top), bmp.PixelFormat);
    }

    /// <summary>
    /// Draws the received signature or fax points onto a copy of the blank template image and shows
    /// the result in pb1. Side-dish faxes are cropped and saved under BitmapsFax; other images are
    /// saved to FilenameSign. Errors while drawing or saving are only logged; errors before that
    /// abort the device.
    /// </summary>
    private void axOman_FAXReceived2(object sender, _DOmanEvents_FAXReceived2Event e) {
      var i = 0;
      var path = "999";
      try {
        if (HashGalvonia.Contains(e.serialNumber)) {
          var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          om.OMDaten.SignStream = ((IFAXData) e.faxData).GetEpsonTMT88DataStrobe();

          var signStrobe = ((IFAXData) e.faxData).GetEpsonTMT88DataStrobeArray();

          path = om.WS; // use for path and filename

          var x = (int[]) ((IFAXData) e.faxData).GetFAXCoordinatesX();
          var y = (int[]) ((IFAXData) e.faxData).GetFAXCoordinatesY();

          // A new copy of the template is made for every fax, so earlier points never remain in a
          // later image.
          var pb_original = new Bitmap(Resources.original);
          // With no points, nothing is drawn, pb1 keeps its image and FilenameSign is not cleared.
          if (e.setPixelCount > 0) {
            try {
              for (i = 0; i < e.setPixelCount; i++) {
                // Each coordinate pair must lie inside the template. A point outside it throws,
                // and the inner catch leaves pb1 and the file name unchanged.
                pb_original.SetPixel(x[i], y[i], Color.Black);
              }

              // The image shown so far, released once a new one has replaced it.
              var altesBild = pb1.Image;
              if (om.OMDaten.IsFAxBeilage) {
                pb1.Image = AutoCrop(pb_original);

                // The fax folder under the till path is created on first use.
                var path1 = clsVariablen.GetPathOfKasse(false) + "BitmapsFax\\";
                if (!Directory.Exists(path1)) {
                  Directory.CreateDirectory(path1);
                }
                var tmpStr = path1 + om.OMDaten.FileFaxBeilage;
                // An empty file name skips the save; the file stream takes the path through the
                // runtime's file layer (MONO_IOMAP), as for the signature below.
                if (!string.IsNullOrEmpty(om.OMDaten.FileFaxBeilage))
                  using (var fs = File.Create(tmpStr)) pb1.Image.Save(fs, ImageFormat.Bmp);
              }
              else {
                // A non-side-dish image is cropped only when clsVariablen.UseMrtReport is set.
                // Otherwise the full template size is shown and saved.
                if (clsVariablen.UseMrtReport)
                  pb1.Image = AutoCrop(pb_original);
                else
                  pb1.Image = pb_original;
                // On Windows 2000 the file is saved with an explicit BMP format; elsewhere in the
                // image's own format.
                if (IsWin2000()) {
                  if (!string.IsNullOrEmpty(om.OMDaten.FilenameSign))
                    pb1.Image.Save(om.OMDaten.FilenameSign, ImageFormat.Bmp);
                }
                else {
                  // Saved in the image's own format, through a file stream so the path goes through the
                  // runtime's file layer (MONO_IOMAP) and not straight to the native encoder.
                  if (!string.IsNullOrEmpty(om.OMDaten.FilenameSign))
                    using (var fs = File.Create(om.OMDaten.FilenameSign)) pb1.Image.Save(fs, pb1.Image.RawFormat);
                }
              }

              // The replaced image, and the template copy once cropped, are released.
              altesBild?.Dispose();
              // The uncropped copy is disposed only when a cropped clone replaced it. When pb1
              // shows the copy itself, it must stay alive.
              if (pb1.Image != pb_original)
                pb_original.Dispose();
              // The file name is used for one image only, so a later fax without a new name is not
              // written over this one.
              om.OMDaten.FilenameSign = string.Empty;
            }
            catch (Exception exinner) {
              WriteLog.OnLogFileEvent(new object(),
                                      new LogFileArgs(exinner, "axOman_FAXReceived2-InnerException", exinner.Message,
                                                      nameof(frmOM)));
            }
          }
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "axOman_FAXReceived2", ex.Message, nameof(frmOM)));
        axOman.abortdevice(e.serialNumber);
      }
      finally {
        // pb1 is redrawn even after an error.
        pb1.Invalidate();
      }
    }

    /// <summary>
    /// Handles raw telegrams from the driver by instruction number: 0 for printer station notices,
    /// 36 for print results and 34 for card reads. Any exception only aborts the device, without a
    /// log entry.
    /// </summary>
    private void axOman_ReceivedTelegram2(object sender, _DOmanEvents_ReceivedTelegram2Event e) {
      try {
        // The telegram as bytes in code page 1252.
        var data = Encoding.GetEncoding(1252).GetBytes(e.telegramData);
        // Instruction 35 and any unlisted number are ignored.
        switch (e.instruction) {
          case 0:
            // Printer notices carry a sub-instruction: 0 stores the printer handle, 2 logs a
            // timeout and 3 reads an error code.
            int subInst = axOman.gettelesubinstr(e.telegramData);
            switch (subInst) {
              case 0:
                var handle = 0;
                handle = e.telegramData.Substring(4, 1).ToCharArray()[0];
                if (!clsVariablen.hashPrinterHandles.Contains(e.serialNumber.ToString())) {
                  clsVariablen.hashPrinterHandles.Add(e.serialNumber.ToString(), handle);
                }
                else {
                  clsVariablen.hashPrinterHandles[e.serialNumber.ToString()] = handle;
                }
                break;
              case 2:
                WriteLog.WriteLogFile("Printer Timed out " + e.serialNumber);
                break;
              case 3:
                // The error code is the character at position 5, and it is logged only when it
                // equals 0.
                int errorCode = e.telegramData.Substring(5, 1).ToCharArray()[0];

                if (errorCode == 0)
                  WriteLog.WriteLogFile("Error on PrintingStation " + errorCode + " Serial: " + e.serialNumber);
                break;
            }
            break;
          case 36:
            // Print results of printer stations and unknown serials are ignored.
            if (!HashGalvonia.Contains(e.serialNumber))
              break;
            var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
            // A non-zero byte 6 is answered "F" with a retry question to the device's workstation,
            // and zero is answered OK. The telegram must therefore have at least seven bytes.
            if (data[6] != 0) {
              if (data[8] == 16) {
              }
              if (HashGalvonia.Contains(e.serialNumber)) {
                GalvoniaFilePCOM.WriteGalvoniaFile("F", "Fehler beim Drucken! Wiederholen?|", om.WS);
              }
            }
            else
              GalvoniaFilePCOM.WriteGalvoniaFile("OK", om.WS);
            break;
          case 34:
            if (HashGalvonia.Contains(e.serialNumber)) {
              om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
              // A device with a Legic reader decodes the telegram as Legic data. Otherwise it is
              // decoded as an ISO card only when the order card reader is off. In the
              // invoice-print state the result goes through TouchMenuCard with "LEGIC" or "ISO";
              // in any other state it goes to HandleDaten.
              if (om.OMDaten.LegicCardReader) {
                om.OMDaten.Daten2 = ConvertLegicReaderString(e.telegramData, om);
                if (om.GetState() == om.GetRechnungsDruck) {
                  om.OMDaten.Daten = "LEGIC";
                  om.TouchMenuCard();
                }
                else {
                  om.HandleDaten();
                }
              }
              else {
                if (om.OMDaten.UseOrdercardReader == false) {
                  om.OMDaten.Daten2 = ConvertCardReaderString(e.telegramData);
                  if (om.GetState() == om.GetRechnungsDruck) {
                    om.OMDaten.Daten = "ISO";
                    om.TouchMenuCard();
                  }
                  else {
                    om.HandleDaten();
                  }
                }
              }
            }
            break;
          case 35:
            break;
        }
      }
      catch (Exception ex) {
        axOman.abortdevice(e.serialNumber);
      }
    }

    /// <summary>
    /// Driver errors are appended, with their description and type, to a separate log file named
    /// "OMErrorl.log".
    /// </summary>
    private void axOman_OmanError2(object sender, _DOmanEvents_OmanError2Event e) {
      WriteLog.WriteLogFile2(e.description + " " + e.errorType, "OMErrorl.log");
    }

    /// <summary>
    /// The static-macro checksum is written through clsHelpFunc.WriteChecksumtoFile with the other
    /// two checksums as 0. If writing fails, the device is aborted.
    /// </summary>
    private void axOman_DONStatusParams(object sender, _DOmanEvents_DONStatusParamsEvent e) {
      try {
        clsHelpFunc.WriteChecksumtoFile(e.checkSumStaticMacros, 0, 0, e.serialNumber);
      }
      catch (Exception ex) {
        axOman.abortdevice(e.serialNumber);
      }
    }

    /// <summary>
    /// Logged under the DevicePowerOff name; the device stays in HashGalvonia.
    /// </summary>
    private void axOman_GalvoniaPowerOffInstr(object sender, _DOmanEvents_GalvoniaPowerOffInstrEvent e) {
      try {
        if (HashGalvonia.Contains(e.serialNumber)) {
          WriteLog.OnLogFileEvent(new object(),
                                  new LogFileArgs(nameof(axOman_DevicePowerOff), "PowerOFF", nameof(frmOM)));
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(nameof(axOman_DevicePowerOff), ex.Message, nameof(frmOM)));
      }
    }

    /// <summary>
    /// Same as axOman_DONStatusParams, with the checksum read from IMaxData.
    /// </summary>
    private void axOman_MAXStatusParams(object sender, _DOmanEvents_MAXStatusParamsEvent e) {
      try {
        clsHelpFunc.WriteChecksumtoFile(((IMaxData) e.maxData).CheckSumStaticMacros, 0, 0, e.serialNumber);
      }
      catch {
        axOman.abortdevice(e.serialNumber);
      }
    }

    /// <summary>
    /// Returns the card number as a Hex string when the status character at position 3 is "P".
    /// Status NUL or 0x01, or any other status, returns an empty string, and so does any exception.
    /// </summary>
    private string ConvertCardReaderString(string data) {
      var erg = string.Empty;

      try {
        WriteLog.WriteLogFile2("Begin: ChipWholeData: " + data, "CardReaderLog.Log");
        // A telegram shorter than four characters throws here and ends in the catch with an empty
        // result.
        var nexIdentification = data.Substring(3, 1);

        if (nexIdentification == "\0") {
          erg = string.Empty;
        }

        if (nexIdentification == "\u0001") {
          erg = string.Empty;
        }

        if (nexIdentification == "P") {
          // The card number is the last seven characters with NUL characters removed. For example,
          // seven characters containing two NULs leave five.
          var cardId = data.Substring(data.Length - 7).ToCharArray();
          WriteLog.WriteLogFile2("ChipData - 7: " + data.Substring(data.Length - 7), "CardReaderLog.Log");

          var i = 0;
          // The first pass counts the non-NUL characters so the second pass can fill an array of
          // exactly that size.
          foreach (char k in cardId) {
            if (k == '\0') continue;
            i++;
          }

          var valueList = new char[i];
          i = 0;
          foreach (char k in cardId) {
            if (k == '\0') continue;
            WriteLog.WriteLogFile2("Chip Counter: " + i + " " + k, "CardReaderLog.Log");
            valueList[i] = k;
            i++;
          }

          // Code page 1252 turns each remaining character into one byte before the Hex conversion.
          var encodedBytes2 = Encoding.GetEncoding(1252).GetBytes(valueList);

          var myHF = new Hex(encodedBytes2);
          WriteLog.WriteLogFile2("Ende Chip HexZahl:" + myHF, "CardReaderLog.Log");
          return myHF.ToString();
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, nameof(ConvertCardReaderString), ex.Message, nameof(frmOM)));

        return string.Empty;
      }
      return erg;
    }

    /// <summary>
    /// Decodes a Legic reader telegram by its status byte at position 3. 0x86 gives a UID as a
    /// decimal number, 0x87 a five-character data segment and 0x88 three bytes as Hex. 0x00, 0x01
    /// and 0x02 give an empty result, and so does any other status or failed check.
    /// </summary>
    private string ConvertLegicReaderString(string data, GalvoniaDevice om) {
      var erg = string.Empty;

      try {
        WriteLog.WriteLogFile2("Begin: ChipWholeData: " + data, "CardReaderLog.Log");
        var nexIdentification = data.Substring(3, 1);

        var dataArray = data.ToCharArray();

        // Each character becomes one byte in code page 1252, so byte positions match character
        // positions in the telegram.
        var encodedBytes = Encoding.GetEncoding(1252).GetBytes(dataArray);

        // A UID is read only when byte 4 is 0 and bytes 5, 6 and 7 are 0x01, 0x10 and 0x04. Any
        // other combination leaves the result empty.
        if (encodedBytes[3] == 0x86) {
          if (encodedBytes[4] != 0) {
            erg = string.Empty;
            return erg;
          }

          if (encodedBytes[5] == 0x01) {
            if (encodedBytes[6] == 0x10) {
              if (encodedBytes[7] == 0x04) {
                var valueListTemp = new byte[4];
                for (int i = 0; i < 4; i++) {
                  valueListTemp[i] = encodedBytes[8 + i];
                }
                var valueList = new byte[4];
                // The four UID bytes are reordered as first, fourth, third, second. For example,
                // bytes A B C D become A D C B before conversion.
                valueList[0] = valueListTemp[0];
                valueList[1] = valueListTemp[3];
                valueList[2] = valueListTemp[2];
                valueList[3] = valueListTemp[1];
                var myHF = new Hex(valueList);
                erg = myHF.ToString();
                // The unsigned value, so an id from 0x80000000 up stays positive.
                var ergInt = myHF.ToUInt();
                erg = ergInt.ToString();
              }
            }
          }
          else {
            erg = string.Empty;
          }
        }
        if (encodedBytes[3] == 0x87) {
          // The data-segment marker is set on the device before any check, so it stays set even
          // when the result ends up empty.
          om.OMDaten.Daten = "LEGICDATASEG";
          if (encodedBytes[4] != 0) {
            erg = string.Empty;
            return erg;
          }

          if (encodedBytes[5] == 0x01) {
            if (encodedBytes[7] == 0x10) {
              if (encodedBytes[10] == 0x04) {
                // Bytes 10 to 14 are copied, so the telegram needs at least 15 bytes. They are
                // decoded with code page 1252.
                var valueListTemp = new byte[5];
                for (int i = 0; i < 5; i++) {
                  valueListTemp[i] = encodedBytes[10 + i];
                }
                var valueList = new byte[5];
                valueList[0] = valueListTemp[0];
                valueList[1] = valueListTemp[1];
                valueList[2] = valueListTemp[2];
                valueList[3] = valueListTemp[3];
                valueList[4] = valueListTemp[4];
                // The five bytes as text in code page 1252.
                erg = System.Text.Encoding.GetEncoding(1252).GetString(valueList);
              }
            }
          }
          else {
            erg = string.Empty;
          }
        }
        // Error, touch abort and timeout statuses are logged and give an empty result.
        if (encodedBytes[3] == 0x02) {
          WriteLog.WriteLogFile("Fehler beim Chiplesen Daten: FehlerCode 0x02 Daten:" + encodedBytes);
          erg = string.Empty;
          return erg;
        }
        if (encodedBytes[3] == 0x01) {
          WriteLog.WriteLogFile("Abort over touch");
          erg = string.Empty;
          return erg;
        }
        if (encodedBytes[3] == 0x00) {
          WriteLog.WriteLogFile("Timeout");
          erg = string.Empty;
          return erg;
        }
        if (encodedBytes[3] == 0x88) {
          if (encodedBytes[4] != 0) {
            erg = string.Empty;
            return erg;
          }

          if (encodedBytes[5] == 0x10) {
            var j = 0;
            var tempLength = encodedBytes.GetLength(0);
            var valueListTemp = new byte[3];
            // The three bytes taken lie eight to six places from the end. For example, a 20-byte
            // telegram gives bytes 12, 13 and 14.
            for (int i = (tempLength - 8); i < (tempLength - 5); i++) {
              valueListTemp[j] = encodedBytes[i];
              j++;
            }
            var myHF = new Hex(valueListTemp);
            erg = myHF.ToString();
          }
          else {
            erg = string.Empty;
          }
        }
        return erg;
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "ConvertLegicReaderStringNEW", ex.Message, nameof(frmOM)));
        return string.Empty;
      }
    }

    /// <summary>
    /// Converts each non-NUL character of the last seven to a Hex string, joins them, and then
    /// removes every '0' character wherever it stands. The cleaned string is returned, and its
    /// unsigned value is computed only for the log.
    /// </summary>
    private string ConvertCardReaderStringOLD(string data) {
      var erg = string.Empty;

      try {
        WriteLog.WriteLogFile2("Begin: ChipWholeData: " + data, "CardReaderLog.Log");
        var nexIdentification = data.Substring(3, 1);

        if (nexIdentification == "\0") {
          erg = string.Empty;
        }

        if (nexIdentification == "\u0001") {
          erg = string.Empty;
        }

        if (nexIdentification == "P") {
          var cardId = data.Substring(data.Length - 7).ToCharArray();
          WriteLog.WriteLogFile2("ChipData - 7: " + data.Substring(data.Length - 7), "CardReaderLog.Log");
          var temp = string.Empty;
          foreach (char k1 in cardId) {
            if (k1 == '\0') continue;
            var c = Convert.ToUInt16(k1);
            var myHF = new Hex(Convert.ToInt32(c), 2);
            temp += myHF.ToString();
            WriteLog.WriteLogFile2("Chip Umwandlung CHAR->UINT16 " + temp, "CardReaderLog.Log");
          }

          var tempTurn = temp.ToCharArray();
          temp = string.Empty;
          foreach (char k in tempTurn) {
            if (k == '\0' || k == '0') continue;
            temp += k.ToString();
            WriteLog.WriteLogFile2("Chip Umwandlung CHAR->STRING " + temp, "CardReaderLog.Log");
          }

          var myHF8 = new Hex(temp);

          var myHFINT = myHF8.ToUInt();


          WriteLog.WriteLogFile2("Ende Chip HexZahl:" + temp +
                                 " Kartennummer numerisch: " + myHFINT,
                                 "CardReaderLog.Log");

          return temp;
        }
      }
      catch (Exception ex) {
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs(ex, "ConvertCardReaderStringNEW", ex.Message,
                                                nameof(frmOM)));
      }
      return erg;
    }

    /// <summary>
    /// Acts only when the device uses the order card reader. A first successful read and a read
    /// error both pass the card number with key code 0. Status 128 passes it with key code 1, and
    /// any other status is ignored.
    /// </summary>
    private void axOman_OrderCardRead(object sender, _DOmanEvents_OrderCardReadEvent e) {
      try {
        if (HashGalvonia.Contains(e.serialNumber)) {
          var om = (GalvoniaDevice) HashGalvonia[e.serialNumber];
          if (om.OMDaten.UseOrdercardReader) {
            if (e.status == ORDER_CARD_READ_STATES.ORDER_CARD_READ_SUCCESS_FIRST_READ) {
              om.OMDaten.KeyCode = 0;
              om.OMDaten.Daten = "OC";
              om.OMDaten.Daten2 = e.cardNumber;
              om.HandleDaten();
            }
            if (e.status == ORDER_CARD_READ_STATES.ORDER_CARD_READ_ERROR) {
              om.OMDaten.KeyCode = 0;
              om.OMDaten.Daten = "OC";
              om.OMDaten.Daten2 = e.cardNumber;
              om.HandleDaten();
            }
            if ((int) e.status == 128) {
              om.OMDaten.KeyCode = 1;
              om.OMDaten.Daten = "OC";
              om.OMDaten.Daten2 = e.cardNumber;
              om.HandleDaten();
            }
          }
        }
      }
      catch (Exception ex) {
        axOman.abortdevice(e.serialNumber);
        WriteLog.OnLogFileEvent(new object(),
                                new LogFileArgs("axOman_OrderCardRead", ex.Message, nameof(frmOM)));
      }
    }

    #endregion Methods

    #region [ Dispose ]

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // The container holds the timer, the tray icon and its menu, which InitializeComponent
      // created with it, so disposing it stops the timer and removes the icon.
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOM));
      this.OMTimer = new System.Windows.Forms.Timer(this.components);
      this.lstInstr = new System.Windows.Forms.ListView();
      this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.öffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.lblVersion = new System.Windows.Forms.Label();
      this.pb1 = new System.Windows.Forms.PictureBox();
      this.cboOm = new System.Windows.Forms.ComboBox();
      this.btnOmDelete = new System.Windows.Forms.Button();
      this.axOman = new AxEldaTor.AxOman();
      this.lblOcxVersion = new System.Windows.Forms.Label();
      this.contextMenuStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pb1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.axOman)).BeginInit();
      this.SuspendLayout();
      // 
      // OMTimer
      // 
      this.OMTimer.Interval = 10;
      this.OMTimer.Tick += new System.EventHandler(this.OMTimer_Tick);
      // 
      // lstInstr
      // 
      this.lstInstr.BackColor = System.Drawing.SystemColors.Control;
      this.lstInstr.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.lstInstr.Location = new System.Drawing.Point(0, 188);
      this.lstInstr.MultiSelect = false;
      this.lstInstr.Name = "lstInstr";
      this.lstInstr.Size = new System.Drawing.Size(777, 389);
      this.lstInstr.TabIndex = 1;
      this.lstInstr.UseCompatibleStateImageBehavior = false;
      this.lstInstr.View = System.Windows.Forms.View.List;
      // 
      // notifyIcon1
      // 
      this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      this.notifyIcon1.BalloonTipTitle = "Galvonia Interface";
      this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
      this.notifyIcon1.Text = "Galvonia Interface";
      this.notifyIcon1.Visible = true;
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.öffnenToolStripMenuItem,
            this.beendenToolStripMenuItem});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(121, 48);
      // 
      // öffnenToolStripMenuItem
      // 
      this.öffnenToolStripMenuItem.Name = "öffnenToolStripMenuItem";
      this.öffnenToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
      this.öffnenToolStripMenuItem.Text = "Öffnen";
      this.öffnenToolStripMenuItem.Click += new System.EventHandler(this.öffnenToolStripMenuItem_Click);
      // 
      // beendenToolStripMenuItem
      // 
      this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
      this.beendenToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
      this.beendenToolStripMenuItem.Text = "Beenden";
      this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label2.Location = new System.Drawing.Point(11, 150);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(179, 25);
      this.label2.TabIndex = 4;
      this.label2.Text = "Kommunikation:";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(351, 6);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(165, 25);
      this.label1.TabIndex = 5;
      this.label1.Text = "Fax Nachricht:";
      this.label1.Visible = false;
      // 
      // lblVersion
      // 
      this.lblVersion.AutoSize = true;
      this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblVersion.ForeColor = System.Drawing.Color.Red;
      this.lblVersion.Location = new System.Drawing.Point(22, 38);
      this.lblVersion.Name = "lblVersion";
      this.lblVersion.Size = new System.Drawing.Size(76, 25);
      this.lblVersion.TabIndex = 6;
      this.lblVersion.Text = "label3";
      // 
      // pb1
      // 
      this.pb1.BackColor = System.Drawing.SystemColors.Control;
      this.pb1.Image = global::KassePelrivexGalvonia.Properties.Resources.original;
      this.pb1.Location = new System.Drawing.Point(535, 8);
      this.pb1.Name = "pb1";
      this.pb1.Size = new System.Drawing.Size(149, 134);
      this.pb1.TabIndex = 3;
      this.pb1.TabStop = false;
      this.pb1.Visible = false;
      // 
      // cboOm
      // 
      this.cboOm.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cboOm.FormattingEnabled = true;
      this.cboOm.Location = new System.Drawing.Point(17, 114);
      this.cboOm.Name = "cboOm";
      this.cboOm.Size = new System.Drawing.Size(285, 28);
      this.cboOm.TabIndex = 7;
      // 
      // btnOmDelete
      // 
      this.btnOmDelete.Location = new System.Drawing.Point(326, 114);
      this.btnOmDelete.Name = "btnOmDelete";
      this.btnOmDelete.Size = new System.Drawing.Size(117, 28);
      this.btnOmDelete.TabIndex = 8;
      this.btnOmDelete.Text = "Galvonia beenden";
      this.btnOmDelete.UseVisualStyleBackColor = true;
      this.btnOmDelete.Click += new System.EventHandler(this.btnOmDelete_Click);
      // 
      // axOman
      // 
      this.axOman.Enabled = true;
      this.axOman.Location = new System.Drawing.Point(295, 6);
      this.axOman.Name = "axOman";
      this.axOman.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axOman.OcxState")));
      this.axOman.Size = new System.Drawing.Size(32, 32);
      this.axOman.TabIndex = 9;
      this.axOman.notifyconnection += new System.EventHandler(this.axOman_notifyconnection);
      this.axOman.DeviceNakTimeout += new AxEldaTor._DOmanEvents_DeviceNakTimeoutEventHandler(this.axOman_DeviceNakTimeout);
      this.axOman.DevicePowerOff += new AxEldaTor._DOmanEvents_DevicePowerOffEventHandler(this.axOman_DevicePowerOff);
      this.axOman.ReceivedTelegram2 += new AxEldaTor._DOmanEvents_ReceivedTelegram2EventHandler(this.axOman_ReceivedTelegram2);
      this.axOman.TouchButtonPressed += new AxEldaTor._DOmanEvents_TouchButtonPressedEventHandler(this.axOman_TouchButtonPressed);
      this.axOman.NumpadClosed += new AxEldaTor._DOmanEvents_NumpadClosedEventHandler(this.axOman_NumpadClosed);
      this.axOman.MsgBoxClosed += new AxEldaTor._DOmanEvents_MsgBoxClosedEventHandler(this.axOman_MsgBoxClosed);
      this.axOman.ListItemSelected += new AxEldaTor._DOmanEvents_ListItemSelectedEventHandler(this.axOman_ListItemSelected);
      this.axOman.ListClosed += new AxEldaTor._DOmanEvents_ListClosedEventHandler(this.axOman_ListClosed);
      this.axOman.KeybStringInstr += new AxEldaTor._DOmanEvents_KeybStringInstrEventHandler(this.axOman_KeybStringInstr);
      this.axOman.DONPowerOn += new AxEldaTor._DOmanEvents_DONPowerOnEventHandler(this.axOman_DONPowerOn);
      this.axOman.OrderCardRead += new AxEldaTor._DOmanEvents_OrderCardReadEventHandler(this.axOman_OrderCardRead);
      this.axOman.DONStatusParams += new AxEldaTor._DOmanEvents_DONStatusParamsEventHandler(this.axOman_DONStatusParams);
      this.axOman.GalvoniaPowerOffInstr += new AxEldaTor._DOmanEvents_GalvoniaPowerOffInstrEventHandler(this.axOman_GalvoniaPowerOffInstr);
      this.axOman.FAXReceived2 += new AxEldaTor._DOmanEvents_FAXReceived2EventHandler(this.axOman_FAXReceived2);
      this.axOman.OmanError2 += new AxEldaTor._DOmanEvents_OmanError2EventHandler(this.axOman_OmanError2);
      this.axOman.MAXPowerOn += new AxEldaTor._DOmanEvents_MAXPowerOnEventHandler(this.axOman_MAXPowerOn);
      this.axOman.MAXStatusParams += new AxEldaTor._DOmanEvents_MAXStatusParamsEventHandler(this.axOman_MAXStatusParams);
      // 
      // lblOcxVersion
      // 
      this.lblOcxVersion.AutoSize = true;
      this.lblOcxVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblOcxVersion.Location = new System.Drawing.Point(27, 77);
      this.lblOcxVersion.Name = "lblOcxVersion";
      this.lblOcxVersion.Size = new System.Drawing.Size(51, 20);
      this.lblOcxVersion.TabIndex = 10;
      this.lblOcxVersion.Text = "label3";
      // 
      // frmOM
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(777, 577);
      this.Controls.Add(this.lblOcxVersion);
      this.Controls.Add(this.axOman);
      this.Controls.Add(this.btnOmDelete);
      this.Controls.Add(this.cboOm);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lstInstr);
      this.Controls.Add(this.lblVersion);
      this.Controls.Add(this.pb1);
      this.Name = "frmOM";
      this.ShowInTaskbar = false;
      this.Text = "Galvonia Interface Programm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOM_FormClosing);
      this.Load += new System.EventHandler(this.frmOM_Load);
      this.Shown += new System.EventHandler(this.frmOM_Shown);
      this.contextMenuStrip1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pb1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.axOman)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #endregion [ Dispose ]
  }
}
