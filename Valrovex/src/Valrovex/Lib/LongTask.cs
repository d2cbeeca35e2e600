using System;

namespace Valrovex.Lib
{
    /// <summary>
    /// A long job run inside a LongWork dialog. Start receives the dialog, shows the job's texts
    /// in it and calls Done when the job has finished; Cancel is called when the user stops it.
    /// </summary>
    public abstract class LongTask
    {
        private LongWork _longWork;

        /// <summary>
        /// Set once the user has asked the job to stop; the job polls it.
        /// </summary>
        protected bool _stopJob;

        public virtual void Start(LongWork longwork)
        {
            _longWork = longwork;
            _stopJob = false;
        }

        public virtual void Cancel()
        {
            _stopJob = true;
        }

        protected void SetWaitText(string text)
        {
            _longWork?.SetWaitText(text);
        }

        protected void AddMessage(string message)
        {
            _longWork?.AddMessage(message);
        }

        /// <summary>
        /// Ends the job: the dialog closes.
        /// </summary>
        protected void Done()
        {
            _longWork?.JobDone();
        }
    }
}
