/*
 * Plain Windows Forms window whose constructor only builds its designer layout.
 */
using System.Windows.Forms;

namespace KassePelrivexGalvonia
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }
    }
}
