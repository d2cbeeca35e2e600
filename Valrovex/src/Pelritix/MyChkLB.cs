using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// The checked list of categories in InitialCategs.
    /// </summary>
    public class MyChkLB : CheckedListBox
    {
    }
}
