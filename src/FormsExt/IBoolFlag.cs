/*
 * Contract for a settable boolean flag with an inverse setting and change notifications.
 */
using System.ComponentModel;

namespace DotNet.Utils.FormsExt
{
    public interface IBoolFlag
    {
        bool Value { get; set; }
        bool IsInverse { get; set; }
        event PropertyChangedEventHandler PropertyChanged;
    }
}
