/*
 * STAND-IN for the handheld driver's ActiveX control (the radio base station and its handhelds are a
 * device this machine lacks). Not the maker's code and not a simulator: it records and forwards.
 * - Every driver call is appended as one line to the device-output file oman-out.txt in the program
 *   folder: the serial of the open device, the method and its arguments, separated by tabs;
 *   characters below 32 are written as \xHH.
 * - A person plays the handhelds through the device-input file oman-in.txt in the program folder:
 *   one event a line, fields separated by '|' (the README lists them). A timer of the control reads
 *   and deletes the file and fires one event a line, in order, through the device object, whose
 *   connection point EldaTor's event provider advises; the control then raises its own event.
 * Mono's AxHost cannot create a window handle, so the control derives from Control.
 */
namespace AxEldaTor
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using EldaTor;

    public partial class AxOman : Control, ISupportInitialize
    {
        public const string InputFileName = "oman-in.txt";
        public const string OutputFileName = "oman-out.txt";
        private const float DriverVersion = 3.995f;

        private readonly OmanDevice device = new OmanDevice();
        private readonly _DOmanEvents_Event events;
        private readonly Timer inputTimer = new Timer();
        private int openSerial;

        /// <summary>
        /// An import wrapper passes the control's class id to the AxHost constructor and creates
        /// the ActiveX object later. This constructor instead makes its device object and event
        /// provider at once and starts polling the input file every 200 ms. It does so on a Windows
        /// Forms timer, which ticks through the UI thread's message loop.
        /// </summary>
        public AxOman()
        {
            events = CreateEventProvider(device);
            inputTimer.Interval = 200;
            inputTimer.Tick += (sender, e) => ReadDeviceInput();
            inputTimer.Enabled = true;
        }

        /// <summary>
        /// This is a plain property here, so a value that is set is only kept and never applied. In
        /// AxHost, OcxState carries the control's persisted state into and out of the ActiveX
        /// object.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public static string InputFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, InputFileName); }
        }

        public static string OutputFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, OutputFileName); }
        }

        /// <summary>
        /// BeginInit and EndInit are both empty here, so the BeginInit, OcxState, EndInit sequence
        /// that designer code follows changes nothing for this control. AxHost uses this pair
        /// around the designer's setting of OcxState.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inputTimer.Dispose();
                ((IDisposable) events).Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Reads and deletes the device-input file and fires one event for each of its lines.</summary>
        public void ReadDeviceInput()
        {
            string[] lines;
            try
            {
                if (!File.Exists(InputFile))
                    return;
                lines = File.ReadAllLines(InputFile, Encoding.UTF8);
                File.Delete(InputFile);
            }
            catch (IOException)
            {
                return;
            }
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0)
                    continue;
                try
                {
                    Fire(line.Split('|'));
                }
                catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException || ex is OverflowException)
                {
                    Record("input error", line, ex.Message);
                }
            }
        }

        private void Fire(string[] f)
        {
            int serial = f.Length > 1 ? int.Parse(f[1]) : 0;
            switch (f[0])
            {
                case "notifyconnection": device.Fire(s => s.notifyconnection()); break;
                case "DeviceNakTimeout": device.Fire(s => s.DeviceNakTimeout(serial)); break;
                case "DevicePowerOff": device.Fire(s => s.DevicePowerOff(serial)); break;
                case "GalvoniaPowerOffInstr": device.Fire(s => s.GalvoniaPowerOffInstr(serial)); break;
                case "ListClosed": device.Fire(s => s.ListClosed(serial)); break;
                case "ReceivedTelegram2":
                    string telegram = Encoding.GetEncoding(1252).GetString(HexBytes(f[3]));
                    device.Fire(s => s.ReceivedTelegram2(serial, int.Parse(f[2]), telegram));
                    break;
                case "TouchButtonPressed":
                    var touchType = (TOUCH_TYPES) Enum.Parse(typeof(TOUCH_TYPES), f[3]);
                    device.Fire(s => s.TouchButtonPressed(serial, int.Parse(f[2]), touchType, short.Parse(f[4])));
                    break;
                case "NumpadClosed": device.Fire(s => s.NumpadClosed(serial, int.Parse(f[2]), f[3])); break;
                case "MsgBoxClosed":
                    var reason = (MSG_BOX_CLOSING_REASONS) Enum.Parse(typeof(MSG_BOX_CLOSING_REASONS), f[2]);
                    device.Fire(s => s.MsgBoxClosed(serial, reason));
                    break;
                case "ListItemSelected":
                    device.Fire(s => s.ListItemSelected(serial, int.Parse(f[2]), f[3], int.Parse(f[4]), f[5], int.Parse(f[6])));
                    break;
                case "KeybStringInstr":
                    device.Fire(s => s.KeybStringInstr(serial, Codes(f[2]), Codes(f[3]), int.Parse(f[4])));
                    break;
                case "DONPowerOn": device.Fire(s => s.DONPowerOn(serial, int.Parse(f[2]), int.Parse(f[3]))); break;
                case "DONStatusParams": device.Fire(s => s.DONStatusParams(serial, int.Parse(f[2]))); break;
                case "OrderCardRead":
                    var status = (ORDER_CARD_READ_STATES) Enum.Parse(typeof(ORDER_CARD_READ_STATES), f[2]);
                    device.Fire(s => s.OrderCardRead(serial, status, f[3]));
                    break;
                case "FAXReceived2":
                    var fax = new FaxData(f[2], f.Length > 3 ? f[3] : string.Empty);
                    device.Fire(s => s.FAXReceived2(serial, fax, fax.Count));
                    break;
                case "OmanError2": device.Fire(s => s.OmanError2(serial, f[2], int.Parse(f[3]))); break;
                case "MAXPowerOn":
                    var powerOn = new MaxData(int.Parse(f[2]), int.Parse(f[3]), f.Length > 4 ? f[4] : string.Empty);
                    device.Fire(s => s.MAXPowerOn(serial, powerOn));
                    break;
                case "MAXStatusParams":
                    var status2 = new MaxData(int.Parse(f[2]), int.Parse(f[3]), f.Length > 4 ? f[4] : string.Empty);
                    device.Fire(s => s.MAXStatusParams(serial, status2));
                    break;
                default:
                    throw new ArgumentException("unknown event " + f[0]);
            }
        }

        /// <summary>"13,28" gives the two characters 13 and 28, one per key.</summary>
        private static string Codes(string text)
        {
            var sb = new StringBuilder();
            foreach (string code in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                sb.Append((char) int.Parse(code.Trim()));
            return sb.ToString();
        }

        internal static byte[] HexBytes(string hex)
        {
            hex = hex.Replace(" ", string.Empty);
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber);
            return bytes;
        }

        private void Record(string method, params object[] args)
        {
            var sb = new StringBuilder();
            sb.Append(openSerial).Append('\t').Append(method);
            foreach (object arg in args)
            {
                sb.Append('\t');
                foreach (char c in Convert.ToString(arg, CultureInfo.InvariantCulture) ?? string.Empty)
                {
                    if (c < 32)
                        sb.AppendFormat("\\x{0:X2}", (int) c);
                    else
                        sb.Append(c);
                }
            }
            sb.AppendLine();
            File.AppendAllText(OutputFile, sb.ToString(), Encoding.UTF8);
        }

        #region driver calls

        /// <summary>Opens the base station's port: 1 when it is open, -2 for a port outside 1..8.</summary>
        public int initialize(int comPort, int baudRate)
        {
            // Each driver call here only appends a line to the output file and checks no state. An
            // import wrapper first throws AxHost.InvalidActiveXStateException when its ActiveX
            // object has not been created, and otherwise forwards the call to that object.
            Record(nameof(initialize), comPort, baudRate);
            return comPort < 1 || comPort > 8 ? -2 : 1;
        }

        public float version()
        {
            return DriverVersion;
        }

        public void dhistory(int level) { Record(nameof(dhistory), level); }

        public void opendevice(int serialNumber, int mode)
        {
            openSerial = serialNumber;
            Record(nameof(opendevice), serialNumber, mode);
        }

        public void closedevice(int serialNumber)
        {
            Record(nameof(closedevice), serialNumber);
            openSerial = 0;
        }

        public void abortdevice(int serialNumber) { Record(nameof(abortdevice), serialNumber); }
        public void runmacro(int macro) { Record(nameof(runmacro), macro); }
        public void Locate(int x, int y) { Record(nameof(Locate), x, y); }
        public void printoem(string text) { Record(nameof(printoem), text); }
        public void omprint(string text) { Record(nameof(omprint), text); }
        public void getstring(int x, int y, int mode) { Record(nameof(getstring), x, y, mode); }
        public void editstring(int x, int y, int length, string text) { Record(nameof(editstring), x, y, length, text); }

        public void TouchButton(int type, int x, int y, int mode, string name, string text)
        {
            Record(nameof(TouchButton), type, x, y, mode, name, text);
        }

        /// <summary>The handheld shows the OEM code page (437): the text as one character per OEM byte.</summary>
        public string convertoem(string text)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.GetEncoding(437).GetBytes(text))
                sb.Append((char) b);
            return sb.ToString();
        }

        public void TouchStart(int code, int events, int mode, string text) { Record(nameof(TouchStart), code, events, mode, text); }
        public void TouchEnable() { Record(nameof(TouchEnable)); }
        public void TouchReset() { Record(nameof(TouchReset)); }
        public void TouchStop() { Record(nameof(TouchStop)); }
        public void flushkeyboard() { Record(nameof(flushkeyboard)); }
        public void CLS() { Record(nameof(CLS)); }
        public void clrscr() { Record(nameof(clrscr)); }
        public void inverson() { Record(nameof(inverson)); }
        public void inversoff() { Record(nameof(inversoff)); }
        public void Calculator() { Record(nameof(Calculator)); }
        public void selectfont(int font) { Record(nameof(selectfont), font); }
        public void SysMode(int mode) { Record(nameof(SysMode), mode); }
        public void DefWindow(int window, int x, int y, int width, int height) { Record(nameof(DefWindow), window, x, y, width, height); }
        public void ListfileOpen(string listName) { Record(nameof(ListfileOpen), listName); }
        public void ListfileClose() { Record(nameof(ListfileClose)); }
        public void ListfileShow(string listName, int mode, int index, object data) { Record(nameof(ListfileShow), listName, mode, index, data); }
        public void ListfileShow(string listName, int mode, int index) { Record(nameof(ListfileShow), listName, mode, index); }
        public void SetListType(int a, int b, int c, int d) { Record(nameof(SetListType), a, b, c, d); }
        public void SetEntryType(int a, int b, int c, int d) { Record(nameof(SetEntryType), a, b, c, d); }
        public void repeatsequence(int count, string text) { Record(nameof(repeatsequence), count, text); }
        public void toggleline(int line) { Record(nameof(toggleline), line); }
        public void KeylinkMode(int mode) { Record(nameof(KeylinkMode), mode); }
        public void Keylink(int key, int address, int linkAddress, string text) { Record(nameof(Keylink), key, address, linkAddress, text); }
        public void SendSequence(string data) { Record(nameof(SendSequence), data); }
        public void enablecardreader(int reader) { Record(nameof(enablecardreader), reader); }
        public void MsgBox(int type, string title, string text) { Record(nameof(MsgBox), type, title, text); }
        public void GetNumber(int length, string title) { Record(nameof(GetNumber), length, title); }
        public void FontProp(int a, int b, int c) { Record(nameof(FontProp), a, b, c); }
        public void graphiclocate(int x, int y) { Record(nameof(graphiclocate), x, y); }
        public void Poff(int mode) { Record(nameof(Poff), mode); }

        /// <summary>The sub-instruction of a telegram is its byte 3; -1 for a shorter telegram.</summary>
        public int gettelesubinstr(string telegramData)
        {
            return telegramData.Length > 3 ? telegramData[3] : -1;
        }

        #endregion driver calls
    }
}
