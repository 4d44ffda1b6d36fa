/*
 * Exposes the library's global setup and teardown calls, plus a disposable Project wrapper that
 * saves and closes the project and hands out its grid models. It also declares the opaque rox
 * structs whose sizes the wrappers allocate. Each rox struct only reserves a fixed number of
 * bytes; the .NET side never reads their fields and only passes pointers to them into native
 * calls. Project follows the same scheme as the other wrappers: a Marshal.AllocHGlobal block holds
 * the native object, built in place and torn down by Destroy.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace rox.dotnet
{
    /// <summary>
    /// Thin static forwarders to two plain exported functions. They take no object pointer, so they
    /// use Cdecl rather than ThisCall.
    /// </summary>
    public static class RoxAPI
    {
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?Initialize@rox@@YAXXZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void NativeInitialize();
        public static void Initialize()
        {
            NativeInitialize();
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?DeInitialize@rox@@YAXXZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern void NativeDeInitialize();
        public static void DeInitialize()
        {
             NativeDeInitialize();
        }
    }

    public class Project : IDisposable
    {
        unsafe private rox.Project *rox_project_;

        /// <summary>
        /// Private, so outside code can create a Project only through the parameterless
        /// constructor. An adopted pointer would be destructed and freed by Destroy just like one
        /// allocated here.
        /// </summary>
        unsafe private Project(rox.Project *rp)
        {
            rox_project_ = rp;
        }

        public unsafe Project()
        {
            // 16 bytes, twice the size of the other wrappers' blocks, matching the Size = 16 of
            // rox.Project. Keep the two equal, because the native constructor builds the object in
            // this block.
            rox.Project *memory = (rox.Project*)Marshal.AllocHGlobal(16);
            bool constructed = false;
            try
            {
                rox_project_ = ConstructProject(memory);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
        }
    
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??0Project@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Project* ConstructProject(rox.Project *pThis);
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??1Project@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructProject(rox.Project *pThis);
        unsafe private void Destroy()
        {
            rox.Project *pThis = rox_project_;
            if (pThis != null)
            {
                DestructProject(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_project_ = null;
            }
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?save@Project@rox@@QEAAXXZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void SaveProject(rox.Project *pThis);
        public unsafe void Save()
        {
            SaveProject(rox_project_);
        }

        /// <summary>
        /// The flag is marshalled as one byte (I1), matching a C++ bool rather than the four-byte
        /// Win32 BOOL default.
        /// </summary>
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?close@Project@rox@@QEAAX_N@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void CloseProject(rox.Project *pThis, [MarshalAs(UnmanagedType.I1)] bool A_0);
        /// <summary>
        /// Close does not clear rox_project_, so a later Dispose still runs the native destructor
        /// and frees the block.
        /// </summary>
        public unsafe void Close()
        {
            CloseProject(rox_project_, true);
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?getGridModels@Project@rox@@QEAA?AVGridModels@2@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.GridModels* GetNativeGridModels(rox.Project *pThis, rox.GridModels *result);
        /// <summary>
        /// Returns a new owner on each call. The native call builds its by-value result in the
        /// 8-byte block, and the GridModels wrapper frees that block on Dispose. If the call
        /// throws, the finally frees the block and nothing is wrapped.
        /// </summary>
        public unsafe GridModels GetGridModels()
        {
            rox.GridModels *memory = (rox.GridModels*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            rox.GridModels *gridmodels;
            try
            {
                gridmodels = GetNativeGridModels(rox_project_, memory);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
            return new GridModels(gridmodels);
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
} // namespace rox.dotnet

namespace rox
{
    /// <summary>
    /// The Size matches the 8-byte blocks the wrappers allocate. The private field only gives the
    /// struct that size and is never read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct GridModels
    {
        private long GridModels_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct GridModel
    {
        private long GridModel_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct Grid3D
    {
        private long Grid3D_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct Grid3DIndexer
    {
        private long Grid3DIndexer_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct BlockedWells
    {
        private long BlockedWells_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct Properties
    {
        private long Properties_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct Job
    {
        private long Job_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct Property
    {
        private long Property_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct Realization
    {
        private long Realization_0;
    }
    
    /// <summary>
    /// Internal like the structs after it, so only this assembly can name them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct String
    {
        private long String_0;
     } // String
    
    /// <summary>
    /// 24 bytes while naming only one double: Size pads the struct to room for three doubles, since
    /// 3 × 8 = 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
    internal struct Double3
    {
        private double Double3_0;
    }

    /// <summary>
    /// Likewise 12 bytes, room for three four-byte ints, though only one is named.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass]
    internal struct Int3
    {
        private int Int3_0;
    }

    /// <summary>
    /// 16 bytes, twice the size of the pointer-sized structs around it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
    internal struct CodeName
    {
        private long CodeName_0;
    }
    
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct CodeNameArray
    {
        private long CodeNameArray_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct DoubleArray
    {
        private long DoubleArray_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct FloatData
    {
        private long FloatData_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct IntArray
    {
        private long IntArray_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct IntData
    {
        private long IntData_0;
    }

    [StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
    internal struct Project
    {
        private long Project_0;
    }
}
