// Stand-in for the host SDK's DXP.ServerEditorForm: the Windows Forms control a document view shows.
using System.Windows.Forms;

namespace DXP
{
    public class ServerEditorForm : Form
    {
    }
}
