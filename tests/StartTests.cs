/*
 * With a fresh empty data folder, the start scene's first frame shows title, start and quit but no
 * load button.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void mainMenuShowsTitleStartAndQuitWithoutSave()
    {
        TestScene.start();
        Assert.NotNull(TestScene.find("title text"));
        Assert.NotNull(TestScene.find("start button"));
        Assert.NotNull(TestScene.find("quit button"));
        Assert.Null(TestScene.find("load button"));
    }
}
