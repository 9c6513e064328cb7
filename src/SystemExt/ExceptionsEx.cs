/*
 * Joins an exception's message with those of its inner exceptions, one per line, and shows the
 * text in an error box.
 */
using System;
using System.Windows.Forms;
using DotNet.Utils.FormsExt;

namespace DotNet.Utils.SystemExt
{
    public static class ExceptionsEx
    {
        public static void Display(this Exception ex , System.Windows.Forms.IWin32Window window )
        {
            // Overloads bind by static type, so the Exception version runs here even for an
            // AggregateException.
            var message = ex.UnpackExceptions();
            FlexibleMessageBox.Show(window, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        public static string UnpackExceptions(this AggregateException ex)
        {
            var fullErrorMessage = "";
            foreach (var inner in ex.InnerExceptions)
            {
                fullErrorMessage += UnpackExceptions(inner);
            }

            return fullErrorMessage;
        }

        public static string UnpackExceptions( this Exception ex )
        {
            if( ex == null ) return "";

            // Recursion stops at a null inner exception, so "A" wrapping "B" gives "A\nB\n".
            return ex.Message + "\n" + UnpackExceptions(ex.InnerException);
        }
    }
}
