/*
 * Gives the main window its title and an 800 by 600 client area.
 */
using System.Drawing;
using System.Windows.Forms;
namespace OCR3_4
{
    /// <summary>
    /// The main window.
    /// </summary>
    public class Form1 : Form
    {
        public Form1()
        {
            Text = "OCR3_4";
            ClientSize = new Size(800, 600);
        }
    }
}
