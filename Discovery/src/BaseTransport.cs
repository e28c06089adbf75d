using System;
using System.Threading.Tasks;
using log4net;

namespace Discovery
{
    /// <summary>
    /// A link to the instrument: Start opens it, and each request is sent and its reply read
    /// off the caller's thread, one at a time.
    /// </summary>
    public abstract class BaseTransport : ITransport, IDisposable
    {
        protected readonly ILog _log;
        private readonly object sendLock = new object();

        protected BaseTransport()
        {
            _log = LogManager.GetLogger(GetType());
        }

        public event OnDisconnectedEvent OnDisconnected;

        protected abstract bool Init();

        protected abstract byte[] SendAndReceive(byte[] bytes);

        public abstract bool Close();

        public bool Start()
        {
            return Init();
        }

        public void Stop()
        {
            Close();
            if (OnDisconnected != null)
            {
                OnDisconnected();
            }
        }

        public Task<byte[]> SendAndReceiveBytesAsync(byte[] bytes)
        {
            return Task.Run(() =>
            {
                lock (sendLock)
                {
                    return SendAndReceive(bytes);
                }
            });
        }

        public void Dispose()
        {
            Close();
        }
    }
}
