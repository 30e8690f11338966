using System.Collections.Generic;
using UnityEngine;
using Xunit;
using GameState = GlobalDefine.GameState;

public class StartTests : RunningGame
{
    [Fact]
    public void LogoSceneStartsTheGameIntoTheMenu()
    {
        Assert.Equal(GameState.MenuScene, UFSingleton<GameController>.Instance.gameState);
        Assert.Same(Object.FindObjectOfType<GameController>(), UFSingleton<GameController>.Instance);
        Assert.Equal(11, ConfigData.GetSceneNumber() + 1);
        Assert.Equal(0, UFSingleton<GameDataManager>.Instance.GetCurrencyNumber(CurrencyType.Coins));
        Assert.Equal(UIFormName.MenuForm, UFSingleton<UFUIManager>.Instance.currentNormalName);
    }
}
