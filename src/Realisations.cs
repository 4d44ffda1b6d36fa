/*
 * Adds realisation-aware overloads to the grid model, blocked wells and property wrappers by
 * calling C++ member functions of the native library through their decorated names. Each wrapper
 * passes its own native object pointer as the this argument under the thiscall convention, then
 * the managed arguments, with every array followed by its length and the realisation number last.
 * Grids come back by value into an 8-byte buffer allocated here, while arrays come back as a
 * native pointer plus a count and are copied out.
 */
using System;
using System.Runtime.InteropServices;

namespace rox.dotnet
{
    public partial class GridModel
    {
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?getGrid@GridModel@rox@@QEAA?AVGrid3D@2@H@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Grid3D* GetNativeGrid(rox.GridModel *pThis, rox.Grid3D *result, int realisation);
        public unsafe Grid3D GetGrid(int realisation)
        {
            // The native member returns its Grid3D by value, so the caller supplies storage as
            // result and gets that address back; the buffer is freed here only when the call
            // throws, otherwise it is handed to the new Grid3D.
            rox.Grid3D *memory = (rox.Grid3D*)Marshal.AllocHGlobal(8);
            // constructed is set only after the native call returns, so an exception leaves it
            // false and the finally block releases the buffer.
            bool constructed = false;
            rox.Grid3D *grid;
            try
            {
                grid = GetNativeGrid(rox_gridmodel_, memory, realisation);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
            return new Grid3D(grid);
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?createOrthoGrid@GridModel@rox@@QEAA?AVGrid3D@2@AEBVDouble3@2@0AEBVInt3@2@NH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Grid3D* CreateNativeOrthoGrid(rox.GridModel *pThis, rox.Grid3D *result, rox.Double3 *orig, rox.Double3 *incs, rox.Int3 *dims, double rotation, int realisation);
        public unsafe Grid3D CreateOrthoGrid(Double3 orig, Double3 incs, Int3 dims, double rotation, int realisation)
        {
            // Same buffer handling as GetGrid.
            rox.Grid3D *memory = (rox.Grid3D*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            rox.Grid3D *grid;
            try
            {
                // The parameters are local copies, so their addresses stay valid for the call; the
                // casts require each managed struct to have the same layout as its native
                // counterpart.
                grid = CreateNativeOrthoGrid(rox_gridmodel_, memory, (rox.Double3*)&orig, (rox.Double3*)&incs, (rox.Int3*)&dims, rotation, realisation);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
            return new Grid3D(grid);
        }
    }

    public partial class BlockedWells
    {
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?initialize@BlockedWells@rox@@QEAAXPEB_KH0HPEAPEBDHH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void InitializeNative(rox.BlockedWells *pThis, ulong[] cell_numbers, int ncells, ulong[] well_indices, int nindices, string[] well_names, int nnames, int realisation);
        public unsafe void Initialize(ulong[] cell_numbers, ulong[] well_indices, string[] well_names, int realisation)
        {
            // Each length is read from its own array and none are compared, so a null array throws
            // NullReferenceException before the native call and an empty one passes zero; names
            // are marshalled as ANSI strings.
            InitializeNative(rox_blockedwells_, cell_numbers, cell_numbers.Length, well_indices, well_indices.Length, well_names, well_names.Length, realisation);
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?initialize@BlockedWells@rox@@QEAAXPEB_KHH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void InitializeNative(rox.BlockedWells *pThis, ulong[] cell_numbers, int ncells, int realisation);
        public unsafe void Initialize(ulong[] cell_numbers, int realisation)
        {
            // This overload sends the cells without well indices or names.
            InitializeNative(rox_blockedwells_, cell_numbers, cell_numbers.Length, realisation);
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?addLogProperty@BlockedWells@rox@@QEAAXPEB_KHPEBDPEBHH2PEAPEBDHH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void AddNativeLogProperty(rox.BlockedWells *pThis, ulong[] cell_numbers, int ncells, string log_name, int[] ia, int nia, int[] codes, string[] names, int ncodes, int realisation);
        public unsafe void AddLogProperty(ulong[] cell_numbers, string log_name, int[] ia, CodeName[] cna, int realisation)
        {
            // Splits the code table into two parallel arrays, both counted by cna.Length; for
            // example {(1, sand), (2, shale)} becomes codes {1, 2} and names {sand, shale} with
            // ncodes 2.
            int[] codes = Array.ConvertAll(cna, cn => cn.code);
            string[] names = Array.ConvertAll(cna, cn => cn.name);
            // The value count nia comes from ia alone and is not checked against the cell count.
            AddNativeLogProperty(rox_blockedwells_, cell_numbers, cell_numbers.Length, log_name, ia, ia.Length, codes, names, cna.Length, realisation);
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?addLogProperty@BlockedWells@rox@@QEAAXPEB_KHPEBDPEBNHH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void AddNativeLogProperty(rox.BlockedWells *pThis, ulong[] cell_numbers, int ncells, string log_name, double[] fa, int nfa, int realisation);
        public unsafe void AddLogProperty(ulong[] cell_numbers, string log_name, double[] fa, int realisation)
        {
            // Continuous values go to the separately decorated overload that takes doubles.
            AddNativeLogProperty(rox_blockedwells_, cell_numbers, cell_numbers.Length, log_name, fa, fa.Length, realisation);
        }

        /// <summary>
        /// The native side keeps the cell numbers and hands back a pointer to them with their count;
        /// they are copied into a new array.
        /// </summary>
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?getCellNumbers@BlockedWells@rox@@QEAAPEB_KHPEAH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern ulong* GetNativeCellNumbers(rox.BlockedWells *pThis, int realisation, int *count);
        public unsafe ulong[] GetCellNumbers(int realisation)
        {
            int count;
            ulong *data = GetNativeCellNumbers(rox_blockedwells_, realisation, &count);
            // ToArray copies count values into managed memory, so the result does not point into
            // native storage; a count of zero yields an empty array, and a negative count makes
            // the span constructor throw ArgumentOutOfRangeException.
            return new ReadOnlySpan<ulong>(data, count).ToArray();
        }
    }

    public partial class Property
    {
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?getIntData@Property@rox@@QEAAPEBHHPEAH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern int* GetNativeIntData(rox.Property *pThis, int realisation, int *count);
        public unsafe int[] GetIntData(int realisation)
        {
            int count;
            int *data = GetNativeIntData(rox_property_, realisation, &count);
            // Copied out the same way as GetCellNumbers.
            return new ReadOnlySpan<int>(data, count).ToArray();
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?getFloatData@Property@rox@@QEAAPEBMHPEAH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern float* GetNativeFloatData(rox.Property *pThis, int realisation, int *count);
        public unsafe float[] GetFloatData(int realisation)
        {
            int count;
            float *data = GetNativeFloatData(rox_property_, realisation, &count);
            // Copied the same way; the native values are 32-bit floats.
            return new ReadOnlySpan<float>(data, count).ToArray();
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "?getFaciesMap@Property@rox@@QEAAPEBHHPEAH@Z", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern int* GetNativeFaciesMap(rox.Property *pThis, int realisation, int *count);
        public unsafe int[] GetFaciesMap(int realisation)
        {
            int count;
            int *data = GetNativeFaciesMap(rox_property_, realisation, &count);
            // The facies map is copied the same way as the integer data.
            return new ReadOnlySpan<int>(data, count).ToArray();
        }
    }
}
