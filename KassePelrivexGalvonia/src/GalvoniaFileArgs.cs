/*
 * Event data carrying a text, a direction and a workstation string, each fixed once by the
 * constructor.
 */
using System;
using System.Windows.Forms;

namespace KassePelrivexGalvonia
{
	public class GalvoniaFileArgs : System.EventArgs
	{
		public readonly string Text;
		public readonly string Direction;
        public readonly string WS;

        public GalvoniaFileArgs(string s, string dir, string ws)
		{
			Text = s;
			Direction = dir;
            WS = ws;
		}
	}
}
