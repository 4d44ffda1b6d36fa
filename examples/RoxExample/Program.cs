/*
 * Walks the bindings end to end: it starts the API, opens a project, builds an orthogonal grid,
 * blocked wells and a property, runs two jobs and prints value comparisons, then saves and closes
 * the project. The API is shut down last, after every wrapper has been disposed.
 */
using System;
using System.Runtime.InteropServices;
using rox.dotnet;

RoxAPI.Initialize();
var project = new Project();
using (GridModels models = project.GetGridModels()) { }

// The grid has 40 x 30 x 10 cells with 25 x 25 x 2 increments and a rotation of 15; the using
// chain disposes properties, indexer, grids and model in reverse order.
using (var model = new GridModel())
using (Grid3D made = model.CreateOrthoGrid(new Double3(0, 0, 0), new Double3(25, 25, 2), new Int3(40, 30, 10), 15.0))
using (Grid3D grid = model.GetGrid())
using (Grid3DIndexer indexer = grid.GeoIndexer)
using (Properties gridProperties = model.Properties) { }

using (var wells = new BlockedWells())
{
    var cells = new ulong[] { 101, 102, 205 };
    // Three cells, and one well index per cell (0, 0 and 1), set against two names.
    wells.Initialize(cells, new ulong[] { 0, 0, 1 }, new[] { "W-1", "W-2" });
    wells.AddLogProperty(cells, "facies", new[] { 1, 1, 2 }, new[] { new CodeName(1, "sand"), new CodeName(2, "shale") });
    wells.AddLogProperty(cells, "porosity", new[] { 0.21, 0.25, 0.08 });
    using (Properties wellProperties = wells.Properties) { }
    Console.WriteLine("cell numbers: " + string.Join(", ", wells.GetCellNumbers()));
}

using (var property = new Property())
    Console.WriteLine($"property: {property.Type}, {property.GetIntData().Length} ints, {property.GetFloatData().Length} floats, {property.GetFaciesMap().Length} facies codes");

Console.WriteLine("empty job executed: " + new Job().Execute());
unsafe
{
    using (var job = new Job((rox.Job*)Marshal.AllocHGlobal(8)))
        Console.WriteLine("handed-in job executed: " + job.Execute());
}

Console.WriteLine("Int3 (1, 2, 3) == (1, 2, 3): " + new Int3(1, 2, 3).op_Equality(new Int3(1, 2, 3)));
// Prints False because the last parts differ, 2 against 3.
Console.WriteLine("Double3 (0.5, 1, 2) == (0.5, 1, 3): " + new Double3(0.5, 1, 2).op_Equality(new Double3(0.5, 1, 3)));
Console.WriteLine("CodeName (1, sand) == (1, sand): " + new CodeName(1, "sand").op_Equality(new CodeName(1, "sand")));

project.Save();
project.Close();
project.Dispose();
RoxAPI.DeInitialize();
