using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SettingIsWrittenToTheSaveFolderAndReadBack()
    {
        TestGame.Save = StandInSettings.SaveFolder = TestGame.NewSave();
        GameDataManager.InitSettingData();
        GameDataManager.SaveSetting("Gold", "42");
        Assert.True(File.Exists(Path.Combine(TestGame.Save, "Setting")));
        Assert.Equal("42", TestGame.Setting("Gold"));

        GameDataManager.InitSettingData();
        Assert.Equal(42, GameDataManager.Gold);
    }
}
