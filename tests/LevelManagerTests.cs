using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelManagerTests : SceneTest
{
    private static LevelManager NewLevelManager() => Add<LevelManager>("Level Manager", ("LevelProgressRequirements", new List<LevelProgressRequirement>
    {
        new LevelProgressRequirement { FromLevel = 1, RequiredProgress = 10f },
        new LevelProgressRequirement { FromLevel = 3, RequiredProgress = 20f },
    }));

    [Fact]
    public void ProgressPastTheRequirementThenNextLevelMovesOnAndIsKeptAcrossAReload()
    {
        LevelManager levelManager = NewLevelManager();
        int changedTo = 0;
        levelManager.OnLevelChangeInt.AddListener(level => changedTo = level);

        levelManager.AddProgress(12f);
        Assert.Equal(1, levelManager.Level);
        Assert.Equal(10f, levelManager.Progress);

        levelManager.GoToNextLevel();
        Assert.Equal(2, levelManager.Level);
        Assert.Equal(2, changedTo);

        EngineHost.Unload();
        Assert.Equal(2, NewLevelManager().Level);
    }
}
