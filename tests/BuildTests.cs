using Xunit;

public class BuildTests
{
    // The game's code is built into Game.dll (until the start test lands, this is all there is to check).
    [Fact]
    public void GameAssemblyHoldsSrcTypes()
    {
        Assert.Equal("Game", typeof(DefineEnum.MONSTER_TYPE).Assembly.GetName().Name);
    }
}
