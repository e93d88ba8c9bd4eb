using Xunit;

public class BuildTests
{
    // The game's code is built into Game.dll: the Spine enums of src/ are there.
    [Fact]
    public void GameAssemblyHoldsSrcTypes()
    {
        Assert.Equal("Game", typeof(Spine.BlendMode).Assembly.GetName().Name);
    }
}
