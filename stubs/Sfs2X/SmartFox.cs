// Stand-in for the SmartFoxServer 2X client API, written for this project.

using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Managers;
using Sfs2X.Requests;

namespace Sfs2X
{
    // A client; every instance talks to the single in-process SfsServer.
    public class SmartFox
    {
        private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        private readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();

        internal bool Connected;
        internal User Me;

        // Events wait in this client's queue until ProcessEvents (the callers set ThreadSafeMode).
        public bool ThreadSafeMode { get; set; } = true;

        public bool IsConnected => Connected;
        public User MySelf => Me;
        public Room LastJoinedRoom => Me != null && Me.Joined.Count > 0 ? Me.Joined[Me.Joined.Count - 1] : null;
        public IRoomManager RoomManager => SfsServer.RoomManager;

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(eventType, out var list))
                listeners[eventType] = list = new List<EventListenerDelegate>();
            list.Add(listener);
        }

        public void Connect(string host, int port) => SfsServer.Connect(this, host, port);
        public void Disconnect() => SfsServer.Disconnect(this);
        public void Send(IRequest request) => SfsServer.Handle(this, request);

        // Dispatches the events queued so far; events raised by the handlers wait for the next call.
        public void ProcessEvents()
        {
            BaseEvent[] batch;
            lock (queue)
            {
                batch = queue.ToArray();
                queue.Clear();
            }
            foreach (var evt in batch)
                Fire(evt);
        }

        internal void Dispatch(BaseEvent evt)
        {
            lock (queue)
                queue.Enqueue(evt);
        }

        private void Fire(BaseEvent evt)
        {
            evt.BeforeDispatch?.Invoke();
            if (listeners.TryGetValue(evt.Type, out var list))
                foreach (var listener in list.ToArray())
                    listener(evt);
        }
    }
}
