/*
 * Wraps a native job and runs it. Execute passes a fresh native Realization, made by a plain
 * exported function, to the job's execute member and returns its result. Dispose destructs and
 * frees the job block when one is held.
 */
using System;
using System.Runtime.InteropServices;

namespace rox.dotnet
{
    public class Job : IDisposable
    {
        unsafe private rox.Job *rox_job_;

        public unsafe Job(rox.Job *rj)
        {
            rox_job_ = rj;
        }

        /// <summary>
        /// Leaves the pointer null, so Dispose releases nothing.
        /// </summary>
        public unsafe Job()
        {
            rox_job_ = null;
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "??1Job@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructJob(rox.Job *pThis);
        unsafe private void Destroy()
        {
            rox.Job *pThis = rox_job_;
            if (pThis != null)
            {
                DestructJob(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_job_ = null;
            }
        }

        /// <summary>
        /// No EntryPoint is given, so the export named CreateRealization is bound. ExactSpelling
        /// stops any search for A or W suffixes.
        /// </summary>
        [DllImport("RoxapiDotnet.dll", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        unsafe private static extern Realization* CreateRealization();
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?execute@Job@rox@@QEAA_NPEAVRealization@2@@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe private static extern bool ExecuteJob(rox.Job *pThis, Realization *realization);
        public unsafe bool Execute()
        {
            // Every call creates a new Realization and hands it to the native job; this class
            // keeps no reference to it.
            return ExecuteJob(rox_job_, CreateRealization());
        }
        
        virtual protected void Dispose(bool bDisposing)
        {
            if (bDisposing)
                Destroy();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
