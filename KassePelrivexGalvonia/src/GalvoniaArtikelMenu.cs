/*
 * Holds a pair of strings, Art and Element, which the constructor sets together and the matching
 * properties later read or replace without any checks.
 */
using System;
using System.Windows.Forms;

namespace KassePelrivexGalvonia
{
    public class GalvoniaArtikelMenu
    {
        private string art;
        private String element;

        public GalvoniaArtikelMenu( string art, String e)
        {
            this.art = art;
            this.element = e;
        }
        public string Art
        {
            get { return art; }
            set { art = value; }
        }
        public String Element
        {
            get { return element; }
            set { element = value; }
        }
    }
}
