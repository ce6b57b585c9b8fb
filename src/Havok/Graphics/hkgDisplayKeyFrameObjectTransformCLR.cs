/*
 * Ties each instance's lifetime to a registration in hkgSystemCLR: the default and pointer
 * constructors add the instance, and the public Dispose routes through Dispose(true) to remove it.
 */
namespace Havok.Graphics
{
    using System;

    public class hkgDisplayKeyFrameObjectTransformCLR : IDisposable
    {
        public hkgDisplayKeyFrameObjectTransformCLR(hkgDisplayKeyFrameObjectTransformCLR rhs)
        {
        }

        public hkgDisplayKeyFrameObjectTransformCLR(nint ptr)
        {
            hkgSystemCLR.addSystemReference(this);
        }

        public hkgDisplayKeyFrameObjectTransformCLR()
        {
            hkgSystemCLR.addSystemReference(this);
        }

        private void releaseSystemReference()
        {
            hkgSystemCLR.removeSystemReference(this);
        }

        /// <summary>
        /// Only the disposing path unregisters; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.releaseSystemReference();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Cleanup has already run, so the object is taken off the finalization queue.
            GC.SuppressFinalize(this);
        }
    }
}
