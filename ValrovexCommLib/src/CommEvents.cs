using Valrovex.BaseDLL;
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace Valrovex.CommLib
{
    //Threading event using wait and manual event to process item if service dont care if event well recvied
    public class CommEvents : IDisposable
    {

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private EventWaitHandle _commEvent;
        private Thread _thread;
        private DelegateFunction _delegate = null!;
        private DelegateFunctionWithParam _delegateWithParam = null!;
        private object _delegateParameterObject = null!;
        private string globalEventName;
        private string callerName;

        private ManualResetEvent _shutdownEvent = new ManualResetEvent(false);

        public CommEvents(string EventName, string CallerName)
        {
            globalEventName = @"Global\" + EventName;
            callerName = CallerName;
            log.Info("CommEvent: " + globalEventName + " by " + callerName);

            // BUILTIN\Users get Modify and Synchronize, so processes running under other accounts
            // can set and wait on the event.
            EventWaitHandleAccessRule rule = new EventWaitHandleAccessRule(
                new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null!),
                EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize,
                AccessControlType.Allow);

            EventWaitHandleSecurity security = new EventWaitHandleSecurity();
            security.AddAccessRule(rule);

            try
            {
                bool createdNew;
                // Cette méthode peut échouer si le processus n'a pas les permissions nécessaires
                _commEvent = new EventWaitHandle(false, EventResetMode.ManualReset, globalEventName, out createdNew, security);
            }
            catch (UnauthorizedAccessException)
            {
                Console.WriteLine("Cette UnauthorizedAccessException est normale.");
                // Si l'événement existe déjà et que les permissions ne peuvent pas être modifiées,
                // ouvrez l'événement existant avec les permissions requises
                _commEvent = EventWaitHandle.OpenExisting(globalEventName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize);
            }
        }


        public object DelegateParameterObject
        {
            set { _delegateParameterObject = value; }
            get { return _delegateParameterObject; }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _commEvent.Dispose();
                _shutdownEvent.Dispose();
                _delegate = null!;
                _delegateWithParam = null!;
                _delegateParameterObject = null!;
            }
        }

        public void Start(DelegateFunction delegateFunction, Boolean AutoStart)
        {
            log.Info("CommEvent Thread Start: " + globalEventName + " by " + callerName);
            try
            {
                _delegate = delegateFunction;
                _thread = new Thread(DoWork);
                _thread.Start();
                // AutoStart sets the shared event, which also wakes any other process waiting on
                // the same name.
                if (AutoStart) Resume();
            }
            catch (Exception ex)
            {
                log.Error("CommEvent Thread Start: " + globalEventName + " by " + callerName, ex);
            }
        }

        public void Start(DelegateFunctionWithParam dfwp, object param, Boolean AutoStart)
        {
            log.Info("CommEvent Thread Start with param: " + globalEventName + " by " + callerName);

            try
            {
                _delegateWithParam = dfwp;
                _delegateParameterObject = param;
                _thread = new Thread(DoWork);
                _thread.Start();
                if (AutoStart) Resume();
            }
            catch (Exception ex)
            {
                log.Error("CommEvent Thread Start: " + globalEventName + " by " + callerName, ex);
            }
        }
        // Signal the thread to pause
        public void Pause()
        {
            // Reset on the shared event pauses waiters in every process, not only this one.
            _commEvent.Reset();
        }

        // Signal the thread to resume processing
        public void Resume()
        {
            try
            {
                _commEvent.Set();
            }
            catch (Exception e)
            {

            }
        }

        // Signal the thread to shut down
        public void Stop()
        {
            log.Info("CommEvent Thread Stop: " + globalEventName + " by " + callerName);
            if (_thread != null)
            {
                // The shutdown flag is set before the wake-up so the thread sees it right after
                // WaitOne returns. Join then blocks until any delegate that is running has
                // finished.
                _shutdownEvent.Set();
                // Make sure that the thread is awake so it can see the signal
                // to shut down.
                _commEvent.Set();
                // Wait for the thread to finish.

                _thread.Join();
                log.Info("CommEvent Thread Joined: " + globalEventName + " by " + callerName);
            }
        }

        public void DoWork()
        {
            while (true)
            {
                // Shutdown is checked both before and after the wait. Without the second check,
                // Stop's Set would run the delegate one more time.
                if (_shutdownEvent.WaitOne(0))
                    break;

                // wait for "NotificationEvent" in shared memory to become signaled
                _commEvent.WaitOne();

                if (_shutdownEvent.WaitOne(0))
                    break;

                log.Info("CommEvent Thread Working: " + globalEventName + " by " + callerName); 
                // work work work
                if (_delegate != null)
                {
                    _delegate?.Invoke();
                }
                if (_delegateWithParam != null)
                {
                    _delegateWithParam?.Invoke(_delegateParameterObject);
                }
                // reset "NotificationEvent" so we do not loop again until part.2 of our task
                // hese defines that the specified event is in the nonsignaled state. 
                // While in this state, a thread that waits for the event to become signaled will block. 
                // When the state of an event object is nonsignaled, calling the ResetEvent method has no effect.
                _commEvent.Reset();
            }
        }
    }
}
