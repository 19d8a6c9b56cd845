/*
 * Fills the About box's two labels with the application's product name and version, after designer
 * setup.
 */
using System.Windows.Forms;

namespace MouseJiggle
{
    public partial class frmAbout : Form
    {
        public frmAbout()
        {
            InitializeComponent();
            lblProduct.Text = Application.ProductName;
            lblVersion.Text = "Version " + Application.ProductVersion;
        }
    }
}
