using System.Linq;
using System.ComponentModel;

namespace DotNet.Utils.FormsExt
{
    /// <summary>
    /// Interface for classes bound to a component, 
    /// notifying of changes from the components
    /// </summary>
    public interface INotifyFromBinding
    {
        /// <summary>
        /// Accepts any INotifyPropertyChanged. An IBoolFlag alone does not qualify.
        /// </summary>
        void Notify(INotifyPropertyChanged flag);

        string BindablePropertyName { get; }
    }
}
