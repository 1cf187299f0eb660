using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Scenario
{
	/// <summary>
	/// One-based: Block(1) is the first tile that is not primary, in the order Board.tiles holds
	/// them. ElementAt throws when the stage has fewer such tiles.
	/// </summary>
	Tile Block(int n) { return Board.instance.tiles.Where(t => !t.isPrimary).ElementAt(n - 1); }

	[Fact]
	public void PlayResumesTheSavedStageThroughPlay1()
	{
		// Set before Boot so that the booted game reads stage 3 as the saved current stage.
		PlayerPrefs.SetInt("current_stage", 3);
		Boot();

		string screen = Do("send MainMenu PlayAction");

		Assert.StartsWith("[Game] <game-bg> \"Basic\" \"Stage 3\"", screen);
		Assert.DoesNotContain("[MainMenu]", screen);
		Assert.Equal("MainMenu", PanelManager.instance.GetPanel("Game").lastPanel);
		// The expected tile count is the stage data's comma-separated values divided by five, so
		// the test expects one tile per five values; for example, 20 values give 4 tiles.
		Assert.Equal(GameData.instance.GetStage(0, 3).data.Split(',').Length / 5, Board.instance.tiles.Count);
	}

	[Fact]
	public void AListedStagePlaysThroughPlay2AndBackReturnsWhereItCameFrom()
	{
		Boot();
		Do("send MainMenu PuzzlesAction");
		Do("tap Pack-basic");

		Assert.Contains("\"Stage 2\"", Do("tap Stage-002"));
		Assert.Equal("Stages", PanelManager.instance.GetPanel("Game").lastPanel);
		string back = Do("send Game BackAction");
		Assert.StartsWith("[PackageMenu]", back);
		Assert.Contains("[Stages]", back);
		Assert.DoesNotContain("[Game]", back);

		Do("send PackageMenu BackAction");
		Do("send PackageMenu BackAction");
		Do("send MainMenu PlayAction");
		// A game opened with PlayAction returns to MainMenu, whereas the listed-stage game above
		// returned to the Stages view under PackageMenu.
		Assert.StartsWith("[MainMenu]", Do("send Game BackAction"));
	}

	[Fact]
	public void ATileSlidesOnItsOwnAxisOnceASpringHasEnded()
	{
		Boot();
		Do("send MainMenu PlayAction");

		Do("drag Block#1 100 0");
		Assert.Equal(1, Played(AM.sfx, "click"));
		Assert.Equal(2, Block(1).x);
		// Tile cells map to local positions at 100 per cell with y going negative, so x 2 at row 1
		// gives (200, -100), and Block#2 at x 4, y 3 below gives (400, -300).
		Assert.Equal(new Vector3(200, -100), Block(1).transform.localPosition);
		Assert.Empty(Game.instance.moves);

		// The second drag comes while the first one's spring still runs, and is ignored.
		UICamera.Drag(Host.Find("Block#2"), new Vector2(0, -100));
		UICamera.Drag(Host.Find("Block#2"), new Vector2(0, -100));
		// Run(1) steps until time reaches one second minus half a step, which is 50 frames of 0.02
		// s, enough for the springs to settle.
		Driver.Run(1);
		Assert.Equal(3, Block(2).y);
		Assert.Equal(new Vector3(400, -300), Block(2).transform.localPosition);
		Assert.Single(Game.instance.moves);
		Assert.Equal(2, Played(AM.sfx, "click"));
	}

	[Fact]
	public void ADragStopsAtABlockingTileAndAtTheEdge()
	{
		Boot();
		Do("send MainMenu PlayAction");

		// The row text shows Red on the first two cells with tile a right beside it, so the
		// 400-pixel drag moves nothing and records no move.
		Assert.Contains("R R a . b .", Do("drag Red 400 0"));
		Assert.Empty(Game.instance.moves);
		Do("drag Block#1 0 500");
		// A 500-pixel drag would pass the edge; the tile stops at row 0, and Block#2 stops at row
		// 3. Each stopped drag still counts as one move, giving 2 moves.
		Assert.Equal(0, Block(1).y);
		Do("drag Block#2 0 -500");
		Assert.Equal(3, Block(2).y);
		Assert.Equal(2, Game.instance.moves.Count);
	}

	[Fact]
	public void TheControlsUndoResetAndStepThroughThePack()
	{
		Boot();
		string screen = Do("send MainMenu PlayAction");
		// Stage 1 is the first in the pack, so no previous button shows; the next asserts reach
		// stage 4, the last, where no next button shows.
		Assert.Contains("\"Basic\" \"Stage 1\" \"0\" \"--\" <star-bg> <star-bg> <star-bg> \"x3\" <button-next>", screen);
		Assert.DoesNotContain("button-prev", screen);

		Do("drag Block#1 0 100");
		screen = Do("send Game UndoAction");
		Assert.Contains("\"Stage 1\" \"0\"", screen);
		Assert.Equal(1, Block(1).y);
		Assert.Equal("undo", AM.sfx.audio.played.Last().name);

		Do("drag Block#2 0 -100");
		Assert.Contains("R R a . b .", Do("send Game ResetAction"));
		Assert.Empty(Game.instance.moves);

		Assert.Contains("\"Stage 2\" \"0\" \"--\" <star-bg> <star-bg> <star-bg> \"x3\" <button-prev> <button-next>", Do("send Game NextAction"));
		Do("send Game NextAction");
		screen = Do("send Game NextAction");
		Assert.Contains("\"Stage 4\"", screen);
		Assert.DoesNotContain("button-next", screen);
		Assert.Contains("\"Stage 3\"", Do("send Game PrevAction"));

		Assert.Contains("[Help]", Do("send Game HelpAction"));
		Assert.DoesNotContain("[Help]", Do("send Help Close"));
	}

	[Fact]
	public void AWinScoresSavesTheRecordAndMovesPlayOn()
	{
		Boot();
		Do("send MainMenu PlayAction");

		string screen = Solve();

		// Solving in three moves gives three stars and a one-hint bonus; the test expects 4 hints
		// afterwards.
		Assert.Contains("[GameWin] \"Stage 1\" \"3\" \"3\" <star> <star> <star> <button-next> \"+1 hint\"", screen);
		Assert.True(Board.instance.redTile.transform.Find("Amazing").gameObject.activeSelf);
		Assert.Equal(1, Board.instance.redTile.animation.plays);
		Assert.Equal(4, UserData.instance.GetHints());
		Assert.Contains("Reporting score 3 on leaderboard stars", log);
		Do("send GameWin Refresh");
		Assert.Equal(2, UserData.instance.CurrentStage);

		Assert.Contains("\"Stage 1\" \"0\"", Do("send GameWin ReplayAction"));
		// A replayed solve of the same stage gives no second bonus, so the hint count stays at 4.
		Assert.DoesNotContain("+1 hint", Solve());
		Assert.Equal(4, UserData.instance.GetHints());
		Assert.Contains("\"Stage 2\" \"0\"", Do("send GameWin NextAction"));

		screen = Restart();
		Record record = UserData.instance.GetRecord(0, 1);
		// After the restart the stage 1 record holds the best of both solves (3 moves, 3 stars)
		// and counts 2 plays.
		Assert.Equal(new[] { 3, 3, 2 }, new[] { record.bestmoves, record.stars, record.times });
		Assert.Contains("\"no rank\" \"" + Social.localUser.userName + "\" \"3\"", screen);
		Assert.Contains("\"Stage 2\"", Do("send MainMenu PlayAction"));
	}

	[Fact]
	public void StarsFallToTwoPastTheMinimumAndToOnePastFiveMore()
	{
		Boot();
		Do("send MainMenu PlayAction");

		// Six drags plus the two finishing moves make 8, five past the minimum of 3, for 2 stars.
		// Seven drags make 9 moves and 1 star, yet the record keeps 8 and 2 from the better run.
		Assert.Equal(2, PlayWithMovesOfBlock1(6));
		Do("send GameWin ReplayAction");
		Assert.Equal(1, PlayWithMovesOfBlock1(7));
		Assert.Equal(2, UserData.instance.GetRecord(0, 1).stars);
		Assert.Equal(8, UserData.instance.GetRecord(0, 1).bestmoves);
	}

	// Block#1 goes up, then down and up below the red row; the Resolver's two moves finish.
	int PlayWithMovesOfBlock1(int count)
	{
		Do("drag Block#1 0 100");
		// After the first drag up, odd drags go down 300 and even drags go back up 300, so Block#1
		// ends either below the red row or back above it, and in both cases two solver moves
		// finish the stage.
		for (int i = 1; i < count; i++) Do(i % 2 == 1 ? "drag Block#1 0 -300" : "drag Block#1 0 300");
		Solve();
		Assert.Equal(count + 2, Game.instance.moves.Count);
		return Game.instance.stars;
	}

	[Fact]
	public void UpdateRecordKeepsTheBestMovesAndStars()
	{
		Boot();
		UserData.instance.UpdateRecord(1, 2, 9, 2, true);
		UserData.instance.UpdateRecord(1, 2, 12, 1, true);
		UserData.instance.UpdateRecord(1, 2, 0, 0, true);
		Record record = UserData.instance.GetRecord(1, 2);
		// The record keeps the lower move count (9 over 12) and the higher star count (2). Calls
		// with 0 moves leave the best alone but still count toward times, which reaches 3.
		Assert.Equal(new[] { 9, 2, 3, 0 }, new[] { record.bestmoves, record.stars, record.times, record.hinted });

		UserData.instance.UpdateRecord(1, 2, 5, 3, true);
		// A better run replaces both values: 5 moves and 3 stars. After this call the test also
		// expects hinted to be 1.
		Assert.Equal(new[] { 5, 3, 1 }, new[] { record.bestmoves, record.stars, record.hinted });

		UserData.instance.UpdateRecord(1, 3, 0, 0);
		UserData.instance.UpdateRecord(1, 3, 7, 0, true);
		// The first call with 0 moves sets no best, so the later 7 becomes the best moves.
		Assert.Equal(7, UserData.instance.GetRecord(1, 3).bestmoves);
	}

	[Fact]
	public void TheResolverFindsTheHandCountedMinimum()
	{
		Boot();
		Do("send MainMenu PlayAction");
		Do("drag Block#1 0 100");

		// Stage 1 with Block#1 already up: Block#2 down, then the red block out.
		Resolver.instance.Search();
		Assert.Equal(2, Resolver.instance.moves.Count);
		Assert.Equal(Block(2), Resolver.instance.moves[0].tile);
		// Positions lists x1, y1, x2, y2, so the second move takes the red tile from (0, 2) to (4,
		// 2).
		Assert.Equal(new[] { 0, 2, 4, 2 }, Positions(Resolver.instance.moves[1]));
	}

	static int[] Positions(Move m) { return new[] { m.x1, m.y1, m.x2, m.y2 }; }

	[Fact]
	public void AHintGuidesOneTileAtATime()
	{
		Boot();
		Do("send MainMenu PlayAction");

		Assert.Contains("<hint-down>", Do("send Game HintAction"));
		Assert.Equal(2, UserData.instance.GetHints());
		Assert.Equal(3, Game.instance.guide.Count);
		// One hint is spent (the count falls to 2), a three-step guide is set, and the arrow
		// points at Block#1 first.
		Assert.Equal(Block(1), Board.instance.hintTile);

		Do("drag Block#2 0 -100");
		Assert.Equal(2, Block(2).y);
		Vector3 aim = Board.instance.arrow.GetComponent<TweenPosition>().from;
		Do("drag Block#1 0 100");
		// Moving the guided tile changes the arrow's tween start, while the guide stays on
		// Block#1.
		Assert.NotEqual(aim, Board.instance.arrow.GetComponent<TweenPosition>().from);
		Assert.Equal(Block(1), Board.instance.hintTile);

		Do("drag Block#1 0 -300");
		Assert.Equal(Block(2), Board.instance.hintTile);
		Do("send Game UndoAction");
		Assert.Equal(Block(1), Board.instance.hintTile);
		// Undo restores both the tile position and the guided tile.
		Assert.Equal(0, Block(1).y);

		Do("send Game HintAction");
		// Asking again while a guide is already showing spends no hint.
		Assert.Equal(2, UserData.instance.GetHints());

		StoreManager.instance.ConsumeProduct("Hints", 2);
		Do("send Game ResetAction");
		// After the remaining hints are consumed and the stage is reset, asking for a hint opens
		// the Shop instead.
		Assert.Contains("[Shop]", Do("send Game HintAction"));
	}
}
