/*
 * Plays text-defined levels through LevelScene with swipes, key presses, frames and hint buttons.
 * State is read from GameManager_QQCMG.Instance and BallMove.Instance. In these levels rows are
 * split by "-", with or without a newline. Cells marked 2 or 3 become tiles, and the 3 is the
 * start tile. Painted compares a tile's first child colour with the current paint colour.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : SceneTest
{
    // The ball starts at (1, -1); right, down, left paint all nine tiles.
    const string Level = "111111-\n132221-\n111121-\n122221-\n111111";

    static GameManager_QQCMG Game => GameManager_QQCMG.Instance;

    static bool Painted(Script tile) => tile.transform.GetChild(0).GetComponent<MeshRenderer>().material.color.Equals(Game.currentcolor);

    [Fact]
    public void LevelTextLaysWallsAndTilesWithTheBallOnTheStartTile()
    {
        // The same text with carriage returns must give the same level.
        var scene = new LevelScene("1", Level.Replace("\n", "\r\n"));

        // Five rows of six make 30 cells; 9 are 2 or 3, so 21 are walls.
        Assert.Equal(21, scene.level.Cast<Transform>().Count(cell => cell.GetComponent<BoxCollider>() != null));
        Assert.Equal(9, Game.Gobj.Count);
        Assert.Equal("Playerpos", scene.At(1, -1).tag);
        Assert.Equal((1, -1), Cell(BallMove.Instance));
    }

    [Fact]
    public void SetUpGreysThePathAndMatchesTrailToColour()
    {
        new LevelScene("1", Level);

        Assert.All(Game.pathGameObjects, path => Assert.True(path.GetComponent<BoxCollider>().isTrigger));
        Assert.All(Game.Gobj, tile => Assert.Equal(new Color(0.4952f, 0.615f, 0.6603f), tile.transform.GetChild(0).GetComponent<MeshRenderer>().material.color));
        Assert.NotNull(GameObject.Find(Game.ballTrailName + "(Clone)"));
        Assert.Null(GameObject.Find("Decor"));
        Assert.Null(GameObject.Find("Directional Light (1)"));
        // The five rows run from z = 0 down to -4.
        Assert.Equal(-4, GameManager_QQCMG.maxZPos);
        Assert.True(GameManager_QQCMG.isPlaying);
    }

    [Fact]
    public void SlidePaintsEachCrossedTileOnceAndStopsBeforeTheWall()
    {
        var scene = new LevelScene("1", Level);

        // Swiping right from (1, -1) slides until the wall at x = 5, crossing x = 1 to 4, start
        // included, so four tiles are painted.
        scene.Swipe(300, 0);
        Engine.Run(1);

        Assert.Equal((4, -1), Cell(BallMove.Instance));
        Assert.Equal(4, Game.coveredarea);
        Assert.All(Game.Gobj, tile => Assert.Equal(tile.transform.position.z == -1, Painted(tile)));
        Assert.Equal("ColorIng", Object.FindObjectOfType<AudioSource>().clip.name);
    }

    [Fact]
    public void RepeatedDirectionAndSwipesDuringASlideAreIgnored()
    {
        var scene = new LevelScene("1", Level);
        scene.Swipe(300, 0);
        // This down swipe comes during the slide and is dropped.
        scene.Swipe(0, -300);
        Engine.Run(1);

        // The ball already rests against the wall, so this right swipe moves and paints nothing.
        scene.Swipe(300, 0);
        Engine.Run(1);

        Assert.Equal((4, -1), Cell(BallMove.Instance));
        Assert.Equal(4, Game.coveredarea);
    }

    [Fact]
    public void KeyMovesTheBallToTheHintTargetOnlyWhilePlaying()
    {
        // Every direction has one tile and then a wall.
        var scene = new LevelScene("1", "11111-11211-12321-11211-11111");
        // The hint is started before play is switched off, so the W presses below test only the
        // isPlaying check.
        BallMove.Instance.btn_Tip1();
        GameManager_QQCMG.isPlaying = false;

        scene.Press(KeyCode.W);
        Engine.Run(1);
        Assert.Equal((2, -2), Cell(BallMove.Instance));

        GameManager_QQCMG.isPlaying = true;
        scene.Press(KeyCode.W);
        Engine.Run(1);
        Assert.NotEqual((2, -2), Cell(BallMove.Instance));
        // With play on, the key sends the ball to the target the hint set.
        Assert.Equal((Mathf.RoundToInt(BallMove.Instance.hitGameObjPos.x), Mathf.RoundToInt(BallMove.Instance.hitGameObjPos.z)), Cell(BallMove.Instance));
    }

    [Fact]
    public void StillBallBouncesWithTrailHiddenUntilTheNextSlide()
    {
        var scene = new LevelScene("1", Level);
        Transform trail = GameObject.Find(Game.ballTrailName + "(Clone)").transform;
        // Samples the ball's height over 20 frames.
        float[] heights = Enumerable.Range(0, 20).Select(_ =>
        {
            Engine.Frame();
            return BallMove.Instance.transform.position.y;
        }).ToArray();

        Assert.True(heights.Max() - heights.Min() > 0.3f);
        Assert.False(trail.GetChild(2).gameObject.activeSelf);

        scene.Swipe(300, 0);
        // The trail shows at once, before any frame runs.
        Assert.True(trail.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void WinIsRecordedOnceAfterItsDelayAndStopsInput()
    {
        var scene = new LevelScene("1", Level);
        scene.Swipe(300, 0);
        Engine.Run(1);
        scene.Swipe(0, -300);
        Engine.Run(1);
        // Right to (4, -1), down to (4, -3) and left to (1, -3) paint 4 + 2 + 3 = 9 tiles.
        scene.Swipe(-300, 0);
        Engine.Run(0.5f);

        Assert.Equal(9, Game.coveredarea);
        Assert.NotNull(GameObject.Find("Main Camera").transform.Cast<Transform>().Single(child => child.name == "LiHua(Clone)"));
        Assert.Equal("PlayLiHua", Object.FindObjectOfType<AudioSource>().clip.name);
        Assert.False(GameManager_QQCMG.isPlaying);
        // Three seconds after the win, the level is not saved yet.
        Engine.Run(2.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("LevelQQCMG"));
        Assert.Null(GameObject.Find("WinUI"));

        Engine.Run(1);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelQQCMG"));
        Assert.NotNull(GameObject.Find("WinUI"));
        Assert.Null(GameObject.Find("GuideUI"));

        (int, int) stop = Cell(BallMove.Instance);
        // After the win, swipes neither move the ball nor raise the saved level again.
        scene.Swipe(300, 0);
        Engine.Run(5);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelQQCMG"));
        Assert.Equal(stop, Cell(BallMove.Instance));
    }

    [Fact]
    public void HintsPaintEveryTile()
    {
        new LevelScene("1", Level);
        BallMove.Instance.btn_Tip();
        Assert.All(Game.Gobj, tile => Assert.True(Painted(tile)));

        // Walls on every side: any hint direction finds the ball against its wall.
        new LevelScene("1", "111-131-111");
        BallMove.Instance.btn_Tip1();
        Assert.True(Painted(Game.Gobj[0]));
    }

    [Fact]
    public void GuideShowsAtLevelZeroUntilTheFirstUpSwipe()
    {
        var scene = new LevelScene("1", Level);
        Assert.NotNull(GameObject.Find("GuideUI"));
        scene.Swipe(300, 0);
        Assert.NotNull(GameObject.Find("GuideUI"));

        scene.Swipe(0, 300);
        Assert.Null(GameObject.Find("GuideUI"));

        // Once the saved level is past zero, a new scene starts without the guide.
        PlayerPrefs.SetInt("LevelQQCMG", 1);
        new LevelScene("1", Level);
        Assert.Null(GameObject.Find("GuideUI"));
    }
}
