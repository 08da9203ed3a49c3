/*
 * Checks the data layer and one full path through it. CsvLoader turns CSV text into rows, and
 * CsvContainer keeps those rows by id. Global clamps and keeps its values and round-trips them
 * through PlayerPrefs. A played game then unlocks an illustration on the hundredth start. Each
 * test builds its input with the World helpers (WriteCsv, DebugRow, StartGame, Run) and reads the
 * result from Global.Instance, PlayerPrefs or the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : World {
	[Fact]
	public void LoaderDropsCarriageReturnsAndBlankLines() {
		// The text has CRLF endings and two blank lines. Only the two data rows remain, each split
		// at the comma into two fields. A missing file gives null rather than an empty list.
		var rows = CsvLoader.Load(WriteCsv("crlf", "1,a\r\n\r\n2,b\r\n\r\n"));
		Assert.Equal(new[] { "1|a", "2|b" }, rows.Select(r => string.Join("|", r)));
		Assert.Null(CsvLoader.Load("csv/missing.csv"));
	}

	[Fact]
	public void ContainerKeepsTheFirstRowOfAnIdAndSkipsRowsThatFailChk() {
		// Both rows carry id 1. The second, with cnt 9, is dropped, so the container holds one
		// stage whose cnt is 5.
		var stages = new CsvContainer<CsvStage>(WriteCsv("dup", "1,5,1,0,0,0,2\n1,9,1,0,0,0,2\n"));
		Assert.Equal(1, stages.getSize());
		Assert.Equal(5, stages.getData(1).cnt);
		// The second row has three fields and is skipped. The first is stored under the hash of
		// its first field, "a".
		var texts = new CsvContainer<CsvJapanese>(WriteCsv("texts", "a,b\nc,d,e\n"));
		Assert.Equal(1, texts.getSize());
		Assert.Equal("b", texts.getData("a".GetHashCode()).value);
		// A missing file gives an empty container here, not null as CsvLoader.Load does.
		Assert.Equal(0, new CsvContainer<CsvStage>("csv/missing.csv").getSize());
	}

	[Fact]
	public void HpIsClampedAndLastLevelOnlyRises() {
		Global g = Global.Instance;
		g.HP = -3; Assert.Equal(0f, g.HP);
		g.HP = 150; Assert.Equal(100f, g.HP);
		// LEVEL may fall from 7 to 3, while lastLevel keeps the highest value set, 7.
		g.LEVEL = 7; g.LEVEL = 3;
		Assert.Equal(3, g.LEVEL);
		Assert.Equal(7, g.lastLevel());
	}

	[Fact]
	public void BonusHpCountsTheClearFlagsSet() {
		Global g = Global.Instance;
		// Setting flag 1 twice counts once, so flags 1 and 4 give a BONUS_HP of 2.
		g.setCLEAR_FLG(1); g.setCLEAR_FLG(1); g.setCLEAR_FLG(4);
		Assert.Equal(2, g.BONUS_HP);
	}

	[Fact]
	public void LoadGivesDefaultsAndRestoresWhatSaveWrote() {
		Global g = Global.Instance;
		Assert.True(g._tutorialPopup);
		// These are the values before anything is saved: level 1, HP 25, both volumes 0.5 and no
		// bonus.
		Assert.Equal(new object[] { 1, 1, 25f, 0.5f, 0.5f, 0 }, new object[] { g.LEVEL, g.lastLevel(), g.HP, g.BGM, g.SE, g.BONUS_HP });
		g._tutorialPopup = false; g.LEVEL = 12; g.HP = 9.5f; g.setCLEAR_FLG(1); g.PLAY_COUNT = 4; g.SE = 0.25f;
		g.chkIllustAppend(true, false);
		g.SAVE();
		g.LEVEL = 1; g.HP = 1; g.PLAY_COUNT = 0; g.SE = 1; g._tutorialPopup = true;
		g.LOAD();
		Assert.False(g._tutorialPopup);
		// After LOAD, BONUS_HP is 1 because of the single flag set before SAVE, and HP, SE and
		// PLAY_COUNT come back as written.
		Assert.Equal(new object[] { 12, 12, 9.5f, 0.25f, 1, 4, true }, new object[] { g.LEVEL, g.lastLevel(), g.HP, g.SE, g.BONUS_HP, g.PLAY_COUNT, g.getGoodFlg(1) });
	}

	[Fact]
	public void TheHundredthGamePlayedUnlocksIllustrationFiveOnAClear() {
		// Each game start adds one to the play count. The start made by StartGame and the one
		// after returning to the title take 98 to 100.
		PlayerPrefs.SetInt("_playCount", 98);
		DebugRow()._clearButton = 1;
		StartGame();
		Run("click PauseButton", "click TitleButton", "frames 100", "click StartButton", "frames 100");
		Run("click ClearButton", "frames 2");
		Assert.Equal("good5", GameObject.Find("illust").GetComponent<UnityEngine.UI.Image>().sprite.name);
	}
}
