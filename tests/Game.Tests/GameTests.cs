using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    [Fact]
    public void SceneStartCachesVoicesBuildsPoolsAndReadsLevels()
    {
        Play("run 0.1");
        Assert.Contains("总共有2关", output.ToString());
        Assert.Equal(3, GameManager.HamperPools.pools.Count);
        Assert.Equal(36, GameManager.PropPools.pools["star"].Length);
        Assert.True(Player.Find("Canvas/play_btn").activeInHierarchy);
    }
}
