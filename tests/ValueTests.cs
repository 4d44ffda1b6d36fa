/*
 * Checks op_Equality on Int3, Double3 and CodeName: equal parts give true, and changing one part
 * (z, y or the name) gives false.
 */
using rox.dotnet;
using Xunit;

public class ValueTests
{
    [Fact]
    public void OpEqualityComparesEveryPart()
    {
        Assert.True(new Int3(1, 2, 3).op_Equality(new Int3(1, 2, 3)));
        Assert.False(new Int3(1, 2, 3).op_Equality(new Int3(1, 2, 4)));
        Assert.True(new Double3(1.5, 2, 3).op_Equality(new Double3(1.5, 2, 3)));
        Assert.False(new Double3(1.5, 2, 3).op_Equality(new Double3(1.5, 0, 3)));
        Assert.True(new CodeName(1, "sand").op_Equality(new CodeName(1, "sand")));
        Assert.False(new CodeName(1, "sand").op_Equality(new CodeName(1, "shale")));
    }
}
