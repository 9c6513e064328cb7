/*
 * Passes strings from senders to readers in first-in, first-out order.
 */
using System.Collections.Generic;

namespace DotNet.Utils.ExecutableExt
{
    public class Messenger
    {
        Queue<string> _queue = new Queue<string>();

        public void SendMessage(string message)
        {
            _queue.Enqueue(message);
        }

        public string GetMessage()
        {
            // Throws when no message is queued, so check MessageCount first.
            return _queue.Dequeue();
        }

        public int MessageCount
        {
            get { return _queue.Count; }
        }
    }
}
