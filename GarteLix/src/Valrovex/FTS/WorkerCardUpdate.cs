/*
 * Runs one background thread that sleeps on an auto-reset event. Each Resume wakes it to dequeue
 * CardPhrase items from CardSearch.UpdateQueue and pass each to _UpdatePhrase until the queue is
 * empty. Stop sets the flag, signals the thread and joins it, so it returns once the item in
 * progress is done.
 */
using System;
using System.Reflection;
using System.Threading;

using log4net;

namespace Valrovex.FTS
{
    /// <summary>
    /// Background thread that keeps the word index up to date: each Resume drains the update queue
    /// of CardSearch (filled by UpdatePhrase) into the index.
    /// </summary>
    public class WorkerCardUpdate
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private CardSearch _cardSearch;
        private Thread _thread;
        private AutoResetEvent _wake = new AutoResetEvent(false);
        private volatile bool _stop;

        public WorkerCardUpdate(CardSearch cardSearch)
        {
            _cardSearch = cardSearch;
        }

        public void Start()
        {
            _thread = new Thread(DoWork);
            _thread.IsBackground = true;
            _thread.Start();
            Resume();
        }

        public void Resume()
        {
            _wake.Set();
        }

        public void Stop()
        {
            _stop = true;
            _wake.Set();
            if (_thread != null)
            {
                _thread.Join();
            }
        }

        private void DoWork()
        {
            while (true)
            {
                _wake.WaitOne();
                if (_stop)
                    break;
                CardPhrase cp;
                // _stop is tested before each item, so items still queued when Stop is called stay
                // in the queue. An item whose update throws is logged, and the loop goes on to the
                // next item.
                while (!_stop && _cardSearch.UpdateQueue.TryDequeue(out cp))
                {
                    try
                    {
                        _cardSearch._UpdatePhrase(cp.CardId, cp.Phrase);
                    }
                    catch (Exception e)
                    {
                        log.Error("WorkerCardUpdate " + cp.CardId, e);
                    }
                }
            }
        }
    }
}
