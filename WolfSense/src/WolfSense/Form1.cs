/*
 * Form that hosts one designer-placed chart control and nothing else.
 */
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSense
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

    }
}
