/*
 * Wraps native C++ objects from RoxapiDotnet.dll in disposable .NET classes and adds three plain
 * data types. Each wrapper holds one pointer to a Marshal.AllocHGlobal block in which its native
 * object lives. The parameterless constructor allocates the block and runs the native constructor
 * in it, while the pointer constructor adopts a block made elsewhere. The two Properties getters
 * pass a fresh block to the native call as its result slot and wrap the returned pointer in a new
 * owner. Dispose runs the native destructor and frees the block, except for an indexer that its
 * grid owns.
 */
using System;
using System.Runtime.InteropServices;

namespace rox.dotnet
{
    /// <summary>
    /// Owns one native grid-model collection, either built here by the native default constructor
    /// or adopted from a pointer such as the one Project.GetGridModels produces.
    /// </summary>
    public class GridModels : IDisposable
    {
        /// <summary>
        /// Points into the AllocHGlobal block that Destroy releases, and is null once that block is
        /// gone.
        /// </summary>
        unsafe private rox.GridModels *rox_gridmodels_;

        /// <summary>
        /// Adopts the pointer without copying the object. Dispose will run the native destructor on
        /// it and free it with Marshal.FreeHGlobal, so it must point to a constructed object in
        /// memory from Marshal.AllocHGlobal, and no other wrapper may own it too.
        /// </summary>
        public unsafe GridModels(rox.GridModels *rox_gms)
        {
            rox_gridmodels_ = rox_gms;   
        }

        public unsafe GridModels()
        {
            // The 8 bytes match the declared Size of rox.GridModels. The native constructor builds
            // its object inside this block, so the two sizes must change together.
            rox.GridModels *memory = (rox.GridModels*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            try
            {
                // ThisCall passes memory as the native this pointer. The constructor hands back
                // that same address, which becomes the owned pointer.
                rox_gridmodels_ = ConstructGridModels(memory);
                constructed = true;
            }
            finally
            {
                // Only a failed native constructor frees the block here. On success the block
                // belongs to the field until Destroy.
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
        }

        /// <summary>
        /// The mangled export names tie each binding to one exact C++ signature. If that signature
        /// changes, the export name changes too, and the first call then throws
        /// EntryPointNotFoundException.
        /// </summary>
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??0GridModels@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.GridModels* ConstructGridModels(rox.GridModels *pThis);
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??1GridModels@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructGridModels(rox.GridModels *pThis);
        /// <summary>
        /// Runs the native destructor before freeing the memory; the reverse order would destruct a
        /// freed block. The field is cleared afterwards, so a second call does nothing.
        /// </summary>
        unsafe private void Destroy()
        {
            rox.GridModels *pThis = rox_gridmodels_;
            if (pThis != null)
            {
                DestructGridModels(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_gridmodels_ = null;
            }
        }

        /// <summary>
        /// Only a true argument reaches Destroy. An override in a derived class must call this one,
        /// or the native object is never released.
        /// </summary>
        virtual protected void Dispose(bool bDisposing)
        {
            if (bDisposing)
                Destroy();
        }

        public void Dispose()
        {
            // SuppressFinalize follows the release, so the GC does not finalize an object whose
            // native side is already gone.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class GridModel : IDisposable
    {
        unsafe private rox.GridModel *rox_gridmodel_;

        /// <summary>
        /// Adopts rox_gm on the same terms as the GridModels pointer constructor: Dispose destructs
        /// it and frees it with FreeHGlobal.
        /// </summary>
        public unsafe GridModel(rox.GridModel *rox_gm)
        {
            rox_gridmodel_ = rox_gm;
        }

        public unsafe GridModel()
        {
            // One 8-byte block, matching the declared Size of rox.GridModel.
            rox.GridModel *memory = (rox.GridModel*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            try
            {
                rox_gridmodel_ = ConstructGridModel(memory);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "??0GridModel@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.GridModel* ConstructGridModel(rox.GridModel *pThis);
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??1GridModel@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructGridModel(rox.GridModel *pThis);
        /// <summary>
        /// pThis is read once into a local. The field is cleared only after both the native
        /// destructor and FreeHGlobal return, so if the destructor throws, the field still points
        /// at the block.
        /// </summary>
        unsafe private void Destroy()
        {
            rox.GridModel *pThis = rox_gridmodel_;
            if (pThis != null)
            {
                DestructGridModel(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_gridmodel_ = null;
            }
        }

        /// <summary>
        /// Forwards to the overload in Realisations.cs, for realisation 0.
        /// </summary>
        public Grid3D GetGrid()
        {
            return GetGrid(0);
        }
        
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?GetProperties@GridModel@rox@@QEAA?AVProperties@2@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Properties* GetNativeProperties(rox.GridModel *pThis, rox.Properties *result);
        /// <summary>
        /// Each read creates a new native Properties object and a new wrapper for it, so two reads
        /// give two independent owners, and each must be disposed.
        /// </summary>
        public Properties Properties
        {
            get
            {
                unsafe
                {
                    // This block is the result slot for the native by-value return.
                    // GetNativeProperties builds the Properties object in it and returns its
                    // address.
                    rox.Properties *memory = (rox.Properties*)Marshal.AllocHGlobal(8);
                    bool constructed = false;
                    rox.Properties *properties;
                    try
                    {
                        properties = GetNativeProperties(rox_gridmodel_, memory);
                        constructed = true;
                    }
                    finally
                    {
                        // Freed here only when the native call throws; otherwise the new
                        // Properties wrapper frees the block in its Destroy.
                        if (!constructed)
                            Marshal.FreeHGlobal((IntPtr)memory);
                    }
                    return new Properties(properties);
                }
            }
        }
        
        public Grid3D CreateOrthoGrid(Double3 orig, Double3 incs, Int3 dims, double rotation)
        {
            return CreateOrthoGrid(orig, incs, dims, rotation, 0);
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

    /// <summary>
    /// Owns one native 3D grid. The indexer that GeoIndexer returns is borrowed from this grid, not
    /// owned by the caller.
    /// </summary>
    public class Grid3D : IDisposable
    {
        unsafe private rox.Grid3D *rox_grid3d_;

        /// <summary>
        /// Adopts rox_grid: Dispose destructs it and frees it with FreeHGlobal, so it must come
        /// from Marshal.AllocHGlobal.
        /// </summary>
        public unsafe Grid3D(rox.Grid3D *rox_grid)
        {
            rox_grid3d_ = rox_grid;   
        }

        public unsafe Grid3D()
        {
            // Same allocate, construct-in-place, free-on-failure sequence as the other wrappers,
            // over an 8-byte block sized like rox.Grid3D.
            rox.Grid3D *memory = (rox.Grid3D*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            try
            {
                rox_grid3d_ = ConstructGrid3D(memory);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "??0Grid3D@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Grid3D* ConstructGrid3D(rox.Grid3D *pThis);
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??1Grid3D@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructGrid3D(rox.Grid3D *pThis);
        unsafe private void Destroy()
        {
            rox.Grid3D *pThis = rox_grid3d_;
            if (pThis != null)
            {
                DestructGrid3D(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_grid3d_ = null;
            }
        }
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?geo_indexer_ptr@Grid3D@rox@@QEAAPEAVGrid3DIndexer@2@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Grid3DIndexer* GetNativeGeoIndexer(rox.Grid3D *pThis, rox.Grid3DIndexer *result);
        /// <summary>
        /// Every read returns a new wrapper over the same native indexer, and disposing that
        /// wrapper releases nothing. Since this grid owns the indexer, do not use the wrapper after
        /// this grid is disposed.
        /// </summary>
        public Grid3DIndexer GeoIndexer
        {
            get
            {
                unsafe
                {
                    // The native getter ignores memory and returns the indexer that the grid owns:
                    // memory is released here, and the wrapper leaves the indexer to the grid.
                    rox.Grid3DIndexer *memory = (rox.Grid3DIndexer*)Marshal.AllocHGlobal(8);
                    bool constructed = false;
                    rox.Grid3DIndexer *indexer_ptr;
                    try
                    {
                        indexer_ptr = GetNativeGeoIndexer(rox_grid3d_, memory);
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                            Marshal.FreeHGlobal((IntPtr)memory);
                    }
                    // Reached only after a successful call. A throwing call has already freed the
                    // block in the finally and never gets here, so the block is freed exactly
                    // once.
                    Marshal.FreeHGlobal((IntPtr)memory);
                    return new Grid3DIndexer(indexer_ptr, false);
                }
            }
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

    /// <summary>
    /// Wraps a native grid indexer in one of two roles: as owner when built by its public
    /// constructors, or as borrower of an indexer that a Grid3D owns.
    /// </summary>
    public class Grid3DIndexer : IDisposable
    {
        unsafe private rox.Grid3DIndexer *rox_grididx_;
        /// <summary>
        /// Stays true unless the internal constructor sets it otherwise. Destroy acts only while it
        /// is true.
        /// </summary>
        private bool owned_ = true;

        /// <summary>
        /// Keeps owned_ true, so Dispose will destruct rox_grididx_ and free it with FreeHGlobal.
        /// </summary>
        public unsafe Grid3DIndexer(rox.Grid3DIndexer *rox_grididx)
        {
            rox_grididx_ = rox_grididx;   
        }

        /// <summary>
        /// Wraps an indexer that its grid owns; Dispose then leaves it to the grid.
        /// </summary>
        internal unsafe Grid3DIndexer(rox.Grid3DIndexer *rox_grididx, bool owned)
        {
            rox_grididx_ = rox_grididx;
            owned_ = owned;
        }

        public unsafe Grid3DIndexer()
        {
            rox.Grid3DIndexer *memory = (rox.Grid3DIndexer*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            try
            {
                rox_grididx_ = ConstructGrid3DIndexer(memory);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "??0Grid3DIndexer@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Grid3DIndexer* ConstructGrid3DIndexer(rox.Grid3DIndexer *pThis);
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??1Grid3DIndexer@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructGrid3DIndexer(rox.Grid3DIndexer *pThis);
        unsafe private void Destroy()
        {
            rox.Grid3DIndexer *pThis = rox_grididx_;
            // For a borrowed indexer this test fails and the field stays set, so each later
            // Dispose call also does nothing.
            if (pThis != null && owned_)
            {
                DestructGrid3DIndexer(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_grididx_ = null;
            }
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

    public partial class BlockedWells : IDisposable
    {
        unsafe private rox.BlockedWells *rox_blockedwells_;

        /// <summary>
        /// Adopts rox_bw: Dispose destructs it and frees it with FreeHGlobal, so no second owner
        /// may hold it.
        /// </summary>
        public unsafe BlockedWells(rox.BlockedWells *rox_bw)
        {
            rox_blockedwells_ = rox_bw;   
        }

        public unsafe BlockedWells()
        {
            // An 8-byte block, sized to match rox.BlockedWells, holds the native object built by
            // ConstructBlockedWells.
            rox.BlockedWells *memory = (rox.BlockedWells*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            try
            {
                rox_blockedwells_ = ConstructBlockedWells(memory);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "??0BlockedWells@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.BlockedWells* ConstructBlockedWells(rox.BlockedWells *pThis);
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??1BlockedWells@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructBlockedWells(rox.BlockedWells *pThis);
        unsafe private void Destroy()
        {
            rox.BlockedWells *pThis = rox_blockedwells_;
            if (pThis != null)
            {
                DestructBlockedWells(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_blockedwells_ = null;
            }
        }

        /// <summary>
        /// This overload and the next three pass their arguments through unchanged and add 0 as the
        /// last argument.
        /// </summary>
        public void Initialize(ulong[] cell_numbers, ulong[] well_indices, string[] well_names)
        {
            Initialize(cell_numbers, well_indices, well_names, 0);
        }

        public void Initialize(ulong[] cell_numbers)
        {
            Initialize(cell_numbers, 0);
        }

        public void AddLogProperty(ulong[] cell_numbers, string log_name, int[] ia, CodeName[] cna)
        {
            AddLogProperty(cell_numbers, log_name, ia, cna, 0);
        }

        public void AddLogProperty(ulong[] cell_numbers, string log_name, double[] fa)
        {
            AddLogProperty(cell_numbers, log_name, fa, 0);
        }
        
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?GetProperties@BlockedWells@rox@@QEAA?AVProperties@2@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Properties* GetNativeProperties(rox.BlockedWells *pThis, rox.Properties *result);
        /// <summary>
        /// Same result-slot scheme as GridModel.Properties: each read yields a new owner that must
        /// be disposed.
        /// </summary>
        public Properties Properties
        {
            get
            {
                unsafe
                {
                    rox.Properties *memory = (rox.Properties*)Marshal.AllocHGlobal(8);
                    bool constructed = false;
                    rox.Properties *properties;
                    try
                    {
                        properties = GetNativeProperties(rox_blockedwells_, memory);
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                            Marshal.FreeHGlobal((IntPtr)memory);
                    }
                    return new Properties(properties);
                }
            }
        }

        
        public ulong[] GetCellNumbers()
        {
            return GetCellNumbers(0);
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

    /// <summary>
    /// Owns one native property collection, either obtained from a Properties getter through the
    /// pointer constructor or built by the native default constructor.
    /// </summary>
    public class Properties : IDisposable
    {
        unsafe private rox.Properties *rox_properties_;

        public unsafe Properties(rox.Properties *rox_properties)
        {
            rox_properties_ = rox_properties;   
        }

        public unsafe Properties()
        {
            rox.Properties *memory = (rox.Properties*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            try
            {
                rox_properties_ = ConstructProperties(memory);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "??0Properties@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Properties* ConstructProperties(rox.Properties *pThis);
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??_DProperties@rox@@QEAAXXZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructProperties(rox.Properties *pThis);
        unsafe private void Destroy()
        {
            rox.Properties *pThis = rox_properties_;
            if (pThis != null)
            {
                DestructProperties(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_properties_ = null;
            }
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
    
    public partial class Property : IDisposable
    {
        unsafe private rox.Property *rox_property_;

        /// <summary>
        /// Adopts rox_property: Dispose destructs it and frees it with FreeHGlobal, so it must come
        /// from Marshal.AllocHGlobal.
        /// </summary>
        public unsafe Property(rox.Property *rox_property)
        {
            rox_property_ = rox_property;   
        }

        public unsafe Property()
        {
            rox.Property *memory = (rox.Property*)Marshal.AllocHGlobal(8);
            bool constructed = false;
            try
            {
                rox_property_ = ConstructProperty(memory);
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    Marshal.FreeHGlobal((IntPtr)memory);
            }
        }

        [DllImport("RoxapiDotnet.dll", EntryPoint = "??0Property@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern rox.Property* ConstructProperty(rox.Property *pThis);
        [DllImport("RoxapiDotnet.dll", EntryPoint = "??1Property@rox@@QEAA@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern void DestructProperty(rox.Property *pThis);
        unsafe private void Destroy()
        {
            rox.Property *pThis = rox_property_;
            if (pThis != null)
            {
                DestructProperty(pThis);
                Marshal.FreeHGlobal((IntPtr)pThis);
                rox_property_ = null;
            }
        }
        
        /// <summary>
        /// The native enum comes back as a plain int and is converted by the cast in Type.
        /// </summary>
        [DllImport("RoxapiDotnet.dll", EntryPoint = "?type@Property@rox@@QEAA?AW4TypeValue@2@XZ", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.ThisCall)]
        unsafe private static extern int GetNativeType(rox.Property *pThis);
        public unsafe TypeValue Type
        {
            // The cast does no range check. A native value outside 0 to 2, such as 3, gives a
            // TypeValue with no named member instead of an exception.
            get { return (TypeValue)GetNativeType(rox_property_); }
        }

        /// <summary>
        /// The numbers must match the native enum, because Type converts by value, not by name.
        /// </summary>
        public enum TypeValue
        {
            CONTINUOUS = 0,
            DISCRETE = 1,
            BODYFACIES = 2,
        }

        public int[] GetIntData()
        {
            return GetIntData(0);
        }

        public float[] GetFloatData()
        {
            return GetFloatData(0);
        }

        
        public int[] GetFaciesMap()
        {
            return GetFaciesMap(0);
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

    /// <summary>
    /// A mutable value type, so copies are independent: setting X on a copy leaves the original
    /// unchanged.
    /// </summary>
    public struct Int3
    {
        private int x_;
        private int y_;
        private int z_;

        public Int3(int ii, int jj, int kk) { x_ = ii; y_ = jj; z_ = kk; }

        /// <summary>
        /// An ordinary method called by name; it does not define the == operator. All three
        /// components must match, so (1,2,3) against (1,2,4) gives false on Z.
        /// </summary>
        public bool op_Equality(Int3 idx)
        {
            return (idx.X == X && idx.Y == Y && idx.Z == Z);
        }

        public int X { set { x_ = value; } get { return x_; } }        
        public int Y { set { y_ = value; } get { return y_; } }        
        public int Z { set { z_ = value; } get { return z_; } }        
    }

    public struct Double3
    {
        private double x_;
        private double y_;
        private double z_;

        public Double3(double xx, double yy, double zz) { x_ = xx; y_ = yy; z_ = zz; }

        /// <summary>
        /// Compares each component exactly. 0.1 + 0.2 against 0.3 gives false, and a NaN component
        /// gives false even when compared with the same value.
        /// </summary>
        public bool op_Equality(Double3 p)
        {
            return (x == p.x && y == p.y && z == p.z);
        }

       public double x { set { x_ = value; } get { return x_; } }
       public double y { set { y_ = value; } get { return y_; } }
       public double z { set { z_ = value; } get { return z_; } }
    }

    /// <summary>
    /// A reference type, unlike Int3 and Double3, so assignment shares one instance, and a setter
    /// changes it for every holder.
    /// </summary>
    public class CodeName
    {
        private int code_;
        private string name_;

        public CodeName(int c, string n) { code_ = c; name_ = n; }
        
        /// <summary>
        /// cn must not be null, since cn.code is read first. Names use string equality, so case
        /// matters and two null names count as equal.
        /// </summary>
        public bool op_Equality(CodeName cn)
        {
            return (code == cn.code && name == cn.name);
        }

        public int code { set { code_ = value; } get { return code_; } }
        public string name { set { name_ = value; } get { return name_; } }
    }

}
