// Stand-in for Emgu CV 2.x (Emgu.Util): the base of the objects that hold image or matrix data.
using System;

namespace Emgu.Util
{
    public abstract class DisposableObject : IDisposable
    {
        private bool _disposed;

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                DisposeObject();
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases what the object holds; called once.</summary>
        protected abstract void DisposeObject();
    }
}
