/*
 * Contract for an asynchronously started and stopped task with a settable status.
 */
using System.Threading.Tasks;

namespace DotNet.Utils.FormsExt
{
    public interface IManagedTask
    {
        Task Start();
        Task Stop();
        TaskStatus Status { get; set; }
    }
}
