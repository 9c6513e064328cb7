/*
 * Shows a common dialog on a new single-threaded-apartment thread and blocks the caller until the
 * dialog closes, passing the result back through a small state object.
 */
using System.Windows.Forms;
using System.Threading;

namespace DotNet.Utils.SystemExt
{
	public class STADialog
	{
		private class DialogState<T> where T : CommonDialog
		{
			public DialogResult Result
			{ get; private set; }

			public T Dialog
			{ get; private set; }

			public DialogState(T dialog)
			{
				Dialog = dialog;
			}

			public void ThreadProcShowDialog()
			{
				Result = Dialog.ShowDialog();
	        }
		}

        public static DialogResult ShowDialog<T>(T dialog) where T : CommonDialog
        {
            var state = new DialogState<T>(dialog);

            var t = new Thread(state.ThreadProcShowDialog);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Join makes the call synchronous, so Result is set before it is read.
            t.Join();
            return state.Result;
        }
	}
}
