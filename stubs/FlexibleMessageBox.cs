// Stand-in for FlexibleMessageBox, an outside message box that no registry serves: each Show hands
// on to System.Windows.Forms.MessageBox.Show and returns its DialogResult.
using System.Windows.Forms;

namespace DotNet.Utils.FormsExt
{
	public static class FlexibleMessageBox
	{
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
			MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
		{
			return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
		}
	}
}
