/*
 * A qf4net event carrying a signal number plus one typed, settable payload value.
 */
using qf4net;

namespace DotNet.Utils.QuantumFramework
{
    public class UiEvent<T> : QEvent
    {
        private T _value;
        public T Value { get => _value; set => _value = value; }

        public UiEvent(int signal, T value) : base(signal)
        {
            this.Value = value;
        }
    }
}
