/*
 * Exercises the native wrappers through xunit facts on several points. Child wrappers are disposed
 * after their parents, and every Dispose may run twice. Blocked-well cells are stored per
 * realisation. The facts also cover the contents of a new property and when a job executes.
 */
using System.Runtime.InteropServices;
using rox.dotnet;
using Xunit;

// Runs against the stand-in for RoxapiDotnet.dll in stubs/, which the build puts beside this assembly.
public class NativeTests
{
    [Fact]
    public void InitializeAndDeInitialize()
    {
        RoxAPI.Initialize();
        RoxAPI.DeInitialize();
    }

    [Fact]
    public void ProjectSavesAndCloses()
    {
        var project = new Project();
        project.Save();
        project.Close();
        project.Dispose();
        // A second Dispose must not fail.
        project.Dispose();
    }

    [Fact]
    public void GridModelsOutliveTheirProject()
    {
        var project = new Project();
        var models = project.GetGridModels();
        // The models are released after the project that produced them.
        project.Dispose();
        models.Dispose();
        models.Dispose();
        new GridModels().Dispose();
    }

    [Fact]
    public void OrthoGridOutlivesTheModelAndKeepsItsIndexer()
    {
        var model = new GridModel();
        var made = model.CreateOrthoGrid(new Double3(0, 0, 0), new Double3(10, 10, 1), new Int3(4, 5, 6), 30.0);
        var grid = model.GetGrid();
        // This grid goes to realisation 1 through the explicit overload, while the two earlier
        // calls use the default.
        var other = model.CreateOrthoGrid(new Double3(1, 1, 1), new Double3(5, 5, 1), new Int3(2, 2, 2), 0.0, 1);
        model.Dispose();
        model.Dispose();
        // The indexer is fetched after the model is disposed, and another is fetched from the grid
        // after the first is released.
        var indexer = grid.GeoIndexer;
        indexer.Dispose();
        grid.GeoIndexer.Dispose();
        grid.Dispose();
        grid.Dispose();
        made.Dispose();
        other.Dispose();
        indexer = new Grid3DIndexer();
        indexer.Dispose();
        indexer.Dispose();
    }

    [Fact]
    public void PropertiesOutliveTheirOwners()
    {
        var model = new GridModel();
        var wells = new BlockedWells();
        var modelProperties = model.Properties;
        var wellProperties = wells.Properties;
        model.Dispose();
        wells.Dispose();
        modelProperties.Dispose();
        wellProperties.Dispose();
        wellProperties.Dispose();
        new Properties().Dispose();
    }

    [Fact]
    public void BlockedWellsKeepTheirCells()
    {
        using var wells = new BlockedWells();
        wells.Initialize(new ulong[] { 7, 8, 9 }, new ulong[] { 0, 0, 1 }, new[] { "A-1", "B-2" });
        Assert.Equal(new ulong[] { 7, 8, 9 }, wells.GetCellNumbers());
        // using var disposes again at the end of scope, so this explicit call also checks a double
        // release.
        wells.Dispose();
    }

    [Fact]
    public void RealisationsAreKeptApart()
    {
        using var wells = new BlockedWells();
        // The default realisation starts empty, and filling realisation 1 leaves it empty.
        Assert.Empty(wells.GetCellNumbers());
        wells.Initialize(new ulong[] { 3, 4 }, 1);
        Assert.Empty(wells.GetCellNumbers());
        Assert.Equal(new ulong[] { 3, 4 }, wells.GetCellNumbers(1));
        // Re-initialising the default realisation replaces its cells with {5}, while realisation 1
        // keeps {3, 4}.
        wells.Initialize(new ulong[] { 5 });
        Assert.Equal(new ulong[] { 5 }, wells.GetCellNumbers());
        Assert.Equal(new ulong[] { 3, 4 }, wells.GetCellNumbers(1));
    }

    [Fact]
    public void LogsAreAddedBesideTheCells()
    {
        using var wells = new BlockedWells();
        var cells = new ulong[] { 1, 2 };
        wells.Initialize(cells);
        wells.AddLogProperty(cells, "facies", new[] { 0, 1 }, new[] { new CodeName(0, "shale"), new CodeName(1, "sand") });
        wells.AddLogProperty(cells, "poro", new[] { 0.25, 0.3 });
        // Adding logs leaves the cell numbers unchanged.
        Assert.Equal(cells, wells.GetCellNumbers());
    }

    [Fact]
    public void NewPropertyIsContinuousAndEmpty()
    {
        using var property = new Property();
        Assert.Equal(Property.TypeValue.CONTINUOUS, property.Type);
        Assert.Empty(property.GetIntData());
        Assert.Empty(property.GetFloatData());
        Assert.Empty(property.GetFaciesMap());
        property.Dispose();
    }

    [Fact]
    public unsafe void OnlyARealJobExecutes()
    {
        Assert.False(new Job().Execute());
        // This job wraps a native pointer and executes, but after Dispose, Execute returns false
        // again.
        using var job = new Job((rox.Job*)Marshal.AllocHGlobal(8));
        Assert.True(job.Execute());
        job.Dispose();
        Assert.False(job.Execute());
    }
}
