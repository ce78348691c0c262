/*
 * Creates a Win32 side-by-side activation context from the manifest resource of an assembly file,
 * activates it on request and releases it on Dispose or finalization. Errors are logged with the
 * Win32 error code, not thrown, so a failed creation just leaves the handle field at
 * INVALID_HANDLE_VALUE.
 */
using System;
using System.Runtime.InteropServices;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Oops
{
    /// <summary>
    /// Wrapper around some Win32 API to manage side-by-side activation contexts.
    /// </summary>
    internal sealed class ActivationContextHandle : IDisposable
    {
        private IntPtr actCtx = NativeMethods.INVALID_HANDLE_VALUE;

        /// <summary>
        /// Constructs an ActivationContextHandle given the specified
        /// assembly path and manifest.
        /// </summary>
        /// <param name="assemblyPath">Path of the assembly with a manifest (e.g. the requesting executable).</param>
        public ActivationContextHandle(String assemblyPath)
        {
            if (assemblyPath == null)
                throw new ArgumentNullException("assemblyPath");

            NativeMethods.ACTCTX activationContext = new NativeMethods.ACTCTX();

            // CreateActCtx reads cbSize to know the structure layout, so it must match the
            // marshalled size.
            activationContext.cbSize = Marshal.SizeOf(typeof(NativeMethods.ACTCTX));
            activationContext.lpSource = assemblyPath;
            activationContext.lpAssemblyDirectory = System.IO.Path.GetDirectoryName(assemblyPath);
            // The resource is named by integer ID rather than string; the RESOURCE_NAME_VALID flag
            // below makes CreateActCtx read this field.
            activationContext.lpResourceName = (IntPtr)1;
            activationContext.dwFlags = NativeMethods.ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID
                | NativeMethods.ACTCTX_FLAG_RESOURCE_NAME_VALID;

            this.actCtx = NativeMethods.CreateActCtx(ref activationContext);

            // Read right after the call, before Logger runs other code that could change the
            // thread's last error.
            var gle = Marshal.GetLastWin32Error();

            if (this.actCtx == NativeMethods.INVALID_HANDLE_VALUE)
            {
                Logger.Error("ActivationContextWrapper: CreateActCtx - error " + gle);
            }
        }

        internal IntPtr Activate()
        {
            IntPtr cookie;

            if (NativeMethods.ActivateActCtx(this.actCtx, out cookie))
                return cookie;

            var gle = Marshal.GetLastWin32Error();
            Logger.Error("ActivationContextWrapper: ActivateActCtx - error " + gle);
            // This is the same sentinel as an unowned handle, so callers must check for it before
            // using the result as a cookie.
            return NativeMethods.INVALID_HANDLE_VALUE;
        }

        /// <summary>
        /// Disposes the ActivationContextHandle.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release the underlying resource.
        /// </summary>
        /// <param name="disposing">Whether we are disposing or finalizing.</param>
        private void Dispose(bool disposing)
        {
            // False comes only from the finalizer, meaning Dispose was never called; the handle is
            // still released below.
            if (!disposing)
            {
                Logger.Error("ActivationContextHandle not disposed");
            }

            if (this.actCtx != NativeMethods.INVALID_HANDLE_VALUE)
            {
                if (!NativeMethods.ReleaseActCtx(this.actCtx))
                {
                    var gle = Marshal.GetLastWin32Error();
                    Logger.Error("ActivationContextWrapper: ReleaseActCtx - error " + gle);
                }

                // Reset even when the release fails, so a repeated Dispose call skips the release.
                this.actCtx = NativeMethods.INVALID_HANDLE_VALUE;
            }
        }

        ~ActivationContextHandle()
        {
            this.Dispose(false);
        }
    }
}
