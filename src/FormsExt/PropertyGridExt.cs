/*
 * Sets the height, in text lines, of a PropertyGrid's description pane by reaching its internal
 * child control through reflection, and logs any failure instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace DotNet.Utils.FormsExt
{
    public static class PropertyGridExt
    {


        public static void ResizeDescriptionArea(this PropertyGrid grid, int lines)
        {
            try
            {
                PropertyInfo propInfo = grid.GetType().GetProperty("Controls");
                Control.ControlCollection controls
                    = (Control.ControlCollection)propInfo.GetValue(grid, null);
                // Only the first child whose type is named DocComment is changed; without one,
                // nothing happens.
                foreach (Control ctrl in controls)
                {
                    Type type = ctrl.GetType();
                    if ("DocComment" == type.Name)
                    {

                        // The private flag is declared on the base type, so it is looked up there
                        // before Lines is set.
                        FieldInfo fi = type.BaseType.GetField("userSized", BindingFlags.Instance | BindingFlags.NonPublic);
                        fi.SetValue(ctrl, true);
                        propInfo = type.GetProperty("Lines");
                        propInfo.SetValue(ctrl, lines, null);
                        grid.HelpVisible = true;
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }
    }
}
