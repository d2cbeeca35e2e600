/*
 * Handler shape matching a WinForms paint event: a sender plus PaintEventArgs.
 */
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
	public delegate void AsyncEventHandler(object sender, PaintEventArgs e);
}
