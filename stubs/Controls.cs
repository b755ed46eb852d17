// Plain stand-ins for the host program's three UI control classes, which cannot be had: the form
// base class, the button panel and the button, with no look of their own.
using System.Windows.Forms;

namespace Nokia.CareSuite.UI.Controls
{
    public class CareSuiteForm : Form
    {
    }

    public class CareSuiteButtonPanel : Panel
    {
    }

    public class CareSuiteButton : Button
    {
    }
}
