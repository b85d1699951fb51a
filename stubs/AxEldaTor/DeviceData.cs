/*
 * STAND-IN for the handheld driver: the data objects its events hand over, filled from the fields of
 * a device-input line.
 */
namespace AxEldaTor
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using EldaTor;

    /// <summary>Power-on and status data: the two checksums and the readers, given as letters I (ISO),
    /// L (Legic), C (card reader), S (card swipe).</summary>
    public class MaxData : IMaxData
    {
        public MaxData(int checkSumStaticMacros, int checkSumStaticLists, string readers)
        {
            CheckSumStaticMacros = checkSumStaticMacros;
            CheckSumStaticLists = checkSumStaticLists;
            ISOReader = readers.Contains("I");
            LegicReader = readers.Contains("L");
            CardReader = readers.Contains("C");
            CardSwipe = readers.Contains("S");
        }

        public bool ISOReader { get; private set; }
        public bool LegicReader { get; private set; }
        public bool CardReader { get; private set; }
        public bool CardSwipe { get; private set; }
        public int CheckSumStaticMacros { get; private set; }
        public int CheckSumStaticLists { get; private set; }
    }

    /// <summary>A signature: its pen points "x,y;x,y;…" and the printer data for it in hex.</summary>
    public class FaxData : IFAXData
    {
        private readonly List<int> x = new List<int>();
        private readonly List<int> y = new List<int>();
        private readonly byte[] strobe;

        public FaxData(string points, string printerDataHex)
        {
            foreach (string point in points.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] xy = point.Split(',');
                x.Add(int.Parse(xy[0]));
                y.Add(int.Parse(xy[1]));
            }
            strobe = AxOman.HexBytes(printerDataHex);
        }

        public int Count
        {
            get { return x.Count; }
        }

        public string GetEpsonTMT88DataStrobe()
        {
            return Encoding.GetEncoding(1252).GetString(strobe);
        }

        public object GetEpsonTMT88DataStrobeArray()
        {
            return strobe;
        }

        public object GetFAXCoordinatesX()
        {
            return x.ToArray();
        }

        public object GetFAXCoordinatesY()
        {
            return y.ToArray();
        }
    }
}
