/*
 * Plays levels through the test scene and checks both the text screen from Commands and the
 * objects in the scene. Level writes prefs before Start and opens a map. Blocks, At and Counts
 * read the active blocks on the board, and Recall plays whole turns. Until steps frames until a
 * named sound plays, then reports which counted cells changed in that last frame. Board cuts the
 * board section out of a screen. Tests that rely on random choices reseed Random after the scene
 * is built, so the outcome repeats.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>
    /// Writes first-open, current level 10, daily count 7, rate-us, the diamonds and the same stock
    /// for each of the first five BOOST_TYPE values before Start, so the scene finds them in the
    /// test's own prefs file; then it clicks the map's button, waits 2 seconds and returns that
    /// screen.
    /// </summary>
    string Level(int map, int diamonds = 0, int boosters = 0)
    {
        PlayerPrefs.SetInt(KeyString.KEY_FIRST_OPEN, 1);
        PlayerPrefs.SetInt(KeyString.KEY_CURRENT_LEVEL, 10);
        PlayerPrefs.SetInt(KeyString.KEY_DAILY_COUNT, 7);
        PlayerPrefs.SetInt(KeyString.KEY_RATE_US, 1);
        PlayerPrefs.SetInt(KeyString.KEY_DIAMOND, diamonds);
        for (int i = 0; i < 5; i++)
            PlayerPrefs.SetInt(KeyString.KEY_BOOSTER + (BOOST_TYPE)i, boosters);
        Start();
        return Run("click " + map, "wait 2");
    }

    Block[] Blocks()
    {
        // Passing false leaves out inactive blocks.
        return S.Board.GetComponentsInChildren<Block>(false);
    }

    Block At(int x, int y)
    {
        // Single throws when no active block, or more than one, sits at that cell, so a missing
        // brick fails the test here.
        return Blocks().Single(b => b.x == x && b.y == y);
    }

    Dictionary<(int, int), int> Counts()
    {
        // Only blocks with id up to 10 are keyed by cell with their GetCount; blocks with higher
        // ids are left out.
        return Blocks().Where(b => b.id <= 10).ToDictionary(b => (b.x, b.y), b => b.GetCount());
    }

    string Recall(int turns)
    {
        // Each turn shoots at 0,0, ends early with BackBalls and waits a second; gives the last
        // screen, or an empty string for zero turns.
        string screen = "";
        for (int i = 0; i < turns; i++)
            screen = Run("shoot 0 0", "click BackBalls", "wait 1");
        return screen;
    }

    string Until(string sound)
    {
        AudioSource.Played.Clear();
        Dictionary<(int, int), int> before = Counts();
        // Stops on the frame where the sound is first played, or after 1200 frames; before is
        // taken just ahead of each frame, so the diff covers only that last frame.
        for (int i = 0; i < 1200 && !AudioSource.Played.Contains(sound); i++)
        {
            before = Counts();
            Engine.Frame();
        }
        Dictionary<(int, int), int> after = Counts();
        // Lists cells present before that changed or vanished, top row first then left to right,
        // as x,y:newCount, or x,y:- when gone; cells that only appear afterwards are not listed.
        // For example 6,8:1 7,7:- means the block at 6,8 fell to 1 and the one at 7,7 went.
        return string.Join(" ", before.Keys.OrderByDescending(k => k.Item2).ThenBy(k => k.Item1)
            .Where(k => !after.ContainsKey(k) || after[k] != before[k])
            .Select(k => k.Item1 + "," + k.Item2 + ":" + (after.ContainsKey(k) ? after[k].ToString() : "-")));
    }

    static string Board(string screen)
    {
        // Keeps the text from board: up to, but not including, score and its space; if either
        // marker is missing, Substring throws.
        return screen.Substring(screen.IndexOf("board:"), screen.IndexOf("score ") - screen.IndexOf("board:"));
    }

    int Copies(string name)
    {
        // Counts clones named name(Clone) among the roots and everywhere under the board, inactive
        // ones included, so idle pooled objects count too.
        return Engine.Roots.Concat(S.Board.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject)).Count(g => g.name == name + "(Clone)");
    }

    Rigidbody2D[] Flying()
    {
        // Balls in flight are the active root objects with a Ball; their Rigidbody2D is returned.
        return Engine.Roots.Where(r => r.activeSelf && r.GetComponent<Ball>() != null).Select(r => r.GetComponent<Rigidbody2D>()).ToArray();
    }

    [Fact]
    public void LevelButtonLoadsTheMapIntoTheVisibleRows()
    {
        string screen = Level(10);

        // Map 10 opened from the level buttons: only the in-game popup, rows 8 to 6 as shown, 12
        // active blocks, score 0 and 50 balls.
        Assert.StartsWith("popups: PopupIngame\n", screen);
        Assert.Contains("  8 |  5/10     .    19     .  5/10     .    20     .  5/10\n"
            + "  7 |     .  6/10     .   6/9     .   6/9     .  6/10     .\n"
            + "  6 |   7/6     .     .     .  10/7     .     .     .   8/6\n"
            + "  5 |     .", screen);
        Assert.Equal(12, Blocks().Length);
        Assert.Contains("score 0 | stars 0 | balls 50 |", screen);
        Assert.Contains("sounds: ButtonClick StartLevel\n", screen);
        Assert.DoesNotContain("tutorial hand", screen);
        Assert.Equal("animation", S.GM.startAnim.anim.AnimationState.CurrentAnimation);
        Assert.False(S.GM.startAnim.gameObject.activeSelf);
        // The colour index is one less than the number after the slash: 5/10 uses blockColors[9],
        // 6/9 uses [8], and after TakeDamage 7/6 moves from [5] to [4].
        Assert.Equal(S.GM.blockColors[9], At(0, 8).sprite.color);
        Assert.Equal(S.GM.blockColors[8], At(3, 7).sprite.color);
        Assert.Equal(S.GM.blockColors[5], At(0, 6).sprite.color);
        At(0, 6).TakeDamage();
        Assert.Equal(S.GM.blockColors[4], At(0, 6).sprite.color);
    }

    [Fact]
    public void AimingShowsAReflectedLineAndShootingFiresEveryBall()
    {
        Start();
        // Aiming at -4,-6 lays out all 50 dots; the leftmost sits near x -5.16 and later dots lie
        // more than 5 units to its right, so the line comes back off that side.
        Assert.Contains("aim dots: 50 |", Run("aim -4 -6"));
        float[] xs = S.GM.ballAnchorDots.GetComponentsInChildren<SpriteRenderer>(false).Select(d => d.transform.position.x).ToArray();
        Assert.InRange(xs.Min(), -5.17f, -5.15f);
        Assert.True(xs.Last() > xs.Min() + 5);

        // A target at y -7.4 shows no dots, and shooting there fires nothing.
        Assert.Contains("aim dots: 0 |", Run("aim 3 -7.4"));
        Assert.Contains("balls 50 | diamonds 300 | boosters 2/2/2/2/2\naim dots: 0 | balls in flight: 0 |", Run("shoot 3 -7.4", "wait 0.5"));

        // Shooting at -4,-7.2 does fire: shootDir is the 10-unit up vector turned 85 with Rotate,
        // each flying ball moves at it, and 6 are out at 0.2 s and all 50 by 2.5 s.
        string screen = Run("shoot -4 -7.2", "wait 0.2");
        Assert.Equal(S.GM.Rotate(10 * Vector2.up, 85), S.GM.shootDir);
        Assert.Contains("balls out | diamonds 300 | boosters 2/2/2/2/2\naim dots: 0 | balls in flight: 6 |", screen);
        Assert.All(Flying(), b => Assert.Equal(S.GM.shootDir, b.velocity));
        Assert.Contains("balls in flight: 50 |", Run("wait 2.3"));
    }

    [Fact]
    public void ATurnBreaksBricksForAComboThenScrollsTheBoardDown()
    {
        Start();
        Run("shoot 2 0");
        // The first frame with the Col sound takes 6,8 to 1 and removes 7,7.
        Assert.Equal("6,8:1 7,7:-", Until("Col"));
        // Waits up to 600 frames for the anchor to leave x 0, then expects a ball at exactly that
        // point.
        for (int i = 0; i < 600 && S.GM.GetAnchorPos().x == 0; i++)
            Engine.Frame();
        Assert.Contains(Flying(), b => b.transform.position == S.GM.GetAnchorPos());

        // After the turn: the rows shown, score 100 with 2 stars, Undo offered, and the ball count
        // label at the anchor's x.
        string screen = Run("wait 12");
        Assert.Contains("  8 |     .     .     .     .     .     .     .     .     .\n"
            + "  7 |   1/2   1/1   1/2   1/1   1/2     .     .     .   1/2\n"
            + "  6 |     .   1/1     .   1/1     .   1/1     .     .     .\n", screen);
        Assert.Contains("score 100 | stars 2 | balls 50 |", screen);
        Assert.Contains("Undo/Label", screen);
        Assert.Equal(S.GM.GetAnchorPos().x, S.GM.ballCountText.transform.position.x);
    }

    [Fact]
    public void ClearingTheLastBrickShowsTheResult()
    {
        Start();
        // Three turns at 2,0 leave one counted block and score 460; the shot at 4.7,0 clears it
        // for 10 more points and opens PopupResult with Win.
        string screen = Run("shoot 2 0", "wait 12", "shoot 2 0", "wait 12", "shoot 2 0", "wait 12");
        Assert.Single(Counts());
        Assert.StartsWith("popups: PopupIngame\n", screen);
        Assert.Contains("score 460 |", screen);

        screen = Run("shoot 4.7 0", "wait 12");
        Assert.StartsWith("popups: PopupIngame, PopupResult\n", screen);
        Assert.Contains("score 470 |", screen);
        Assert.Empty(Counts());
        Assert.Contains(" Win ", screen);
    }

    [Fact]
    public void ABrickPastRowZeroAsksToContinueOnceThenFails()
    {
        // Starts with 1000 diamonds; the later Continue brings them to 800.
        Level(6, 1000);
        string screen = Recall(4);
        Assert.Contains("  8 |     .     .     .     .     .     .     .     .     .\n"
            + "  7 |   1/9   1/9   1/9   1/9   1/9   1/9   1/9   1/9   1/9\n"
            + "  6 |     .     .   2/8     .    21     .   2/8     .     .\n"
            + "  5 |  3/10     .     .  3/10     .  3/10     .     .  3/10\n", screen);
        Recall(1);
        Run("shoot 0 0", "click BackBalls");
        // Until returns at the Warning sound; one frame later the block at 0,0 is rotated, and a
        // second later row 0 holds bricks with only the in-game popup open.
        Until("Warning");
        Engine.Frame();
        Assert.NotEqual(Quaternion.identity, At(0, 0).transform.localRotation);
        screen = Run("wait 1");
        Assert.StartsWith("popups: PopupIngame\n", screen);
        Assert.Contains("  0 |   2/6     .   2/6     .   2/6     .   2/6     .   2/6\n", screen);

        // The next turn brings PopupContinue, and Continue leaves no counted block below row 2;
        // three more turns then end in PopupFailed with Lose instead of a second offer.
        screen = Recall(1);
        Assert.StartsWith("popups: PopupIngame, PopupContinue\n", screen);
        Assert.Contains(" AskContinue ", screen);
        screen = Run("click Continue", "wait 1");
        Assert.StartsWith("popups: PopupIngame\n", screen);
        Assert.Contains("diamonds 800 |", screen);
        Assert.DoesNotContain(Counts().Keys, k => k.Item2 < 2);

        screen = Recall(3);
        Assert.StartsWith("popups: PopupIngame, PopupFailed\n", screen);
        Assert.Contains(" Lose ", screen);
    }

    [Theory]
    [InlineData(3, "0 0", "Laser", "1,7:3 7,7:3")]
    [InlineData(4, "-3.9 2.54", "Laser", "1,8:6")]
    [InlineData(4, "3.9 2.54", "Laser", "7,8:6 3,7:5 5,7:5")]
    [InlineData(8, "0 0", "Bomb", "0,6:- 1,6:- 4,6:- 7,6:- 8,6:-")]
    [InlineData(3, "-2.36 1.36", "Bomb", "2,8:- 2,6:-")]
    [InlineData(9, "0 0", "Bomb", "3,8:- 5,8:- 4,7:- 3,6:- 5,6:-")]
    public void ABallSetsOffLasersAndBombsOverTheirArea(int map, string target, string sound, string changes)
    {
        // Each case opens the map, fires at the target and compares the cells changed on the frame
        // the sound first plays, in Until's format; for example, the map 8 bomb removes five row-6
        // blocks.
        Level(map);
        Run("shoot " + target);
        Assert.Equal(changes, Until(sound));
    }

    [Fact]
    public void BrokenRowAndColumnBombClearsBoth()
    {
        Level(4);
        // Four damage on 4,8 leaves only these six counted cells, none in row 8 or column 4.
        At(4, 8).TakeDamage(4);
        Assert.Equal(new[] { (3, 7), (5, 7), (0, 6), (2, 6), (6, 6), (8, 6) },
            Counts().Keys.OrderByDescending(k => k.Item2).ThenBy(k => k.Item1));
    }

    [Fact]
    public void ExtraBallBlockAddsABallOnceItLands()
    {
        Level(2);
        // One second after the shot the id 21 block is gone and one BallAdd is active; once the
        // turn ends the count is 51 and that BallAdd is gone.
        Run("shoot 0 0", "wait 1");
        Assert.DoesNotContain(Blocks(), b => b.id == 21);
        Assert.Single(Engine.Roots, r => r.activeSelf && r.GetComponent<BallAdd>() != null);
        string screen = Run("wait 12");
        Assert.Contains("balls 51 |", screen);
        Assert.DoesNotContain(Engine.Roots, r => r.activeSelf && r.GetComponent<BallAdd>() != null);
    }

    [Fact]
    public void RandomBlockSendsABallOffAndGoesAfterTheTurn()
    {
        Level(7);
        // Reseeded after Level, so the random direction repeats from run to run.
        Random.InitState(7);
        Run("shoot 0 0");
        Rigidbody2D ball = Flying().Single();
        // Steps at most 300 frames until the velocity leaves straight-up 0,10; the ball must turn
        // near y 0, gain a sideways part and keep speed 10 to three places.
        for (int i = 0; i < 300 && ball.velocity == new Vector2(0, 10); i++)
            Engine.Frame();
        Assert.InRange(ball.transform.position.y, -0.6f, 0.8f);
        Assert.NotEqual(0, ball.velocity.x);
        Assert.Equal(10, ball.velocity.magnitude, 3);

        // The block at 4,5 is marked contacted, and after 15 s no id 24 block remains in column 4.
        Assert.True(At(4, 5).contacted);
        Run("wait 15");
        Assert.DoesNotContain(Blocks(), b => b.id == 24 && b.x == 4);
    }

    [Fact]
    public void PowerUpsReachingRowZeroGoWithoutALoss()
    {
        // No diamonds and one of each booster; BoosterRemoveLine empties row 0 and spends the
        // third stock slot, giving 1/1/0/1/1.
        Level(8, 0, 1);
        Recall(3);
        string screen = Run("click BoosterRemoveLine", "wait 1");
        Assert.Contains("  0 |     .     .     .     .     .     .     .     .     .\n", screen);
        Assert.Contains("boosters 1/1/0/1/1", screen);
        // The next turn brings ids 18 and 19 to the ends of row 0; the turn after removes them
        // with two EffectBreakBlue and no popup beyond the in-game one.
        screen = Recall(1);
        Assert.Contains("  0 |    18     .     .     .     .     .     .     .    19\n", screen);
        screen = Recall(1);
        Assert.StartsWith("popups: PopupIngame\n", screen);
        Assert.Contains("effects: EffectBreakBlue EffectBreakBlue", screen);
        Assert.DoesNotContain(Blocks(), b => b.id == 18 || b.id == 19);
    }

    [Fact]
    public void SliderAimsByItsValueAndFiresOnRelease()
    {
        Start();
        // Switch swaps to the slider: SwitchBack reads Touch and Undo is hidden.
        string screen = Run("click Switch");
        Assert.Contains("SwitchBack/Label: Touch", screen);
        Assert.DoesNotContain("Undo/Label", screen);

        // slide 0.2 aims 51 with Rotate and fires; six balls are out after 0.2 s and the slider is
        // back at 0.5.
        screen = Run("slide 0.2", "wait 0.2");
        Assert.Equal(S.GM.Rotate(10 * Vector2.up, 51), S.GM.shootDir);
        Assert.Contains("balls in flight: 6 |", screen);
        Assert.Equal(0.5f, S.Slider.value);

        Run("wait 12", "click Switch", "wait 0.5");
        // Drives the slider by hand: select it, set 0.8, press, and move the mouse through Input,
        // whose SetMouse sets the down and up flags from changes in held.
        PointerEventData data = new PointerEventData(EventSystem.current);
        Vector3 slider = S.Camera.WorldToScreenPoint(S.Slider.transform.position);
        Vector3 above = S.Camera.WorldToScreenPoint(S.Slider.transform.position + new Vector3(0, 4.5f, 0));
        EventSystem.current.SetSelectedGameObject(S.Slider.gameObject);
        S.Slider.value = 0.8f;
        S.SliderGun.OnPointerDown(data);
        Input.SetMouse(slider, true);
        Assert.Contains("aim dots: 50 |", Run("wait 0.1"));
        // Dragging to 4.5 world units above the slider clears the dots; releasing there fires
        // nothing and resets the slider to 0.5.
        Input.SetMouse(above, true);
        Assert.Contains("aim dots: 0 |", Run("wait 0.1"));
        S.SliderGun.OnPointerUp(data);
        Input.SetMouse(above, false);
        Assert.Contains("balls 50 | diamonds 300 | boosters 2/2/2/2/2\naim dots: 0 | balls in flight: 0 |", Run("wait 0.5"));
        Assert.Equal(0.5f, S.Slider.value);
    }

    [Fact]
    public void BoostersActFromStock()
    {
        // 100 diamonds and one of each booster; reseeded so the BoosterLighting result repeats.
        Level(3, 100, 1);
        Random.InitState(3);
        string screen = Run("click BoosterLighting", "wait 1");
        Assert.Contains("  8 |   3/4   3/3   3/4   7/2   3/4   3/3   3/4   3/3   3/4\n"
            + "  7 |     .   2/3     .     .    18     .     .   2/3     .\n"
            + "  6 |   1/2     .   8/1     .   1/2     .   8/1     .   1/2\n", screen);
        // AddBall spends stock, raising balls from 50 to 80 while diamonds stay 100; the first two
        // slots are now empty.
        Assert.Contains("balls 80 | diamonds 100 | boosters 0/0/1/1/1", Run("click BoosterAddBall", "wait 1"));
        int before = Blocks().Length;
        // FourRays adds two id 19 blocks at four new positions; Iron lays four id 11 blocks in row
        // -1 on the left.
        Run("click BoosterFourRays");
        Assert.Equal(2, Blocks().Count(b => b.id == 19));
        Assert.Equal(before + 4, Blocks().Select(b => b.transform.position).Distinct().Count());
        Assert.Contains(" -1 |    11    11    11    11     .     .     .     .     .\n", Run("click BoosterIron"));

        // After a turn the 11s are gone, balls are back to 50, and the FourRays and Iron stock is
        // spent.
        screen = Recall(1);
        Assert.Contains("  8 |   3/4   3/3   3/4   7/2     .     .     .     .     .\n"
            + "  7 |     .   2/3     .     .   3/4   3/3   3/4   3/3   3/4\n", screen);
        Assert.DoesNotContain(Blocks(), b => b.id == 11);
        Assert.Contains("balls 50 | diamonds 100 | boosters 0/0/1/0/0", screen);

        // With the anchor now left of 0, Iron lays its row on the right, and with no stock left it
        // takes all 100 diamonds.
        screen = Run("shoot -3 0", "wait 20", "click BoosterIron");
        Assert.True(S.GM.GetAnchorPos().x < 0);
        Assert.Contains(" -1 |     .     .     .     .     .    11    11    11    11\n", screen);
        Assert.Contains("diamonds 0 | boosters 0/0/1/0/0", screen);
    }

    [Fact]
    public void WithoutStockABoosterCostsDiamondsThenOpensTheOfferOrTheShop()
    {
        // AddBall without stock takes 100 of the 150 diamonds; with 50 left, the next click opens
        // PopupOffer instead.
        Level(1, 150);
        Assert.Contains("balls 80 | diamonds 50 | boosters 0/0/0/0/0", Run("click BoosterAddBall", "wait 1"));
        Assert.StartsWith("popups: PopupIngame, PopupOffer\n", Run("click BoosterAddBall"));
        Run("click ButtonClose");
        // With offers 0 and 1 expired, the click opens PopupShop, leaves balls and diamonds
        // unchanged and resets openTab from 2 to 0.
        S.Player.SetOfferExpired(0);
        S.Player.SetOfferExpired(1);
        S.PlayScene.panelShop.openTab = 2;
        string screen = Run("click BoosterAddBall", "wait 1");
        Assert.StartsWith("popups: PopupIngame, PopupShop\n", screen);
        Assert.Contains("balls 80 | diamonds 50 |", screen);
        Assert.Equal(0, S.PlayScene.panelShop.openTab);
    }

    [Fact]
    public void FasterButtonCyclesTheSpeedAndBackBallsEndsTheTurn()
    {
        Level(5);
        Run("shoot -1 0", "wait 0.5");
        // Each click of Faster steps the speed x2, x3, x1; timeScale is 2 after the first click.
        Assert.Contains("Faster/Speed: x2", Run("click Faster"));
        Assert.Equal(2, Time.timeScale);
        Assert.Contains("speed x3", Run("click Faster"));
        Assert.Contains("speed x1", Run("click Faster"));
        // Still x1 at 5.4 s into the turn, but the Faster label reads x3 0.2 s later.
        Assert.Contains("speed x1", Run("wait 4.9"));
        Assert.Contains("Faster/Speed: x3", Run("wait 0.2"));

        // BackBalls ends the turn: no balls out, speed back to x1, row 8 empty and Undo offered.
        string screen = Run("click BackBalls", "wait 1");
        Assert.Contains("balls 50 | diamonds 0 | boosters 0/0/0/0/0\naim dots: 0 | balls in flight: 0 | speed x1", screen);
        Assert.Contains("  8 |     .     .     .     .     .     .     .     .     .\n", screen);
        Assert.Contains("Undo/Label", screen);
    }

    [Fact]
    public void UndoPutsTheShotBack()
    {
        // Start gives 300 diamonds, as the aiming test shows, so this Undo took 200; it restores
        // the start board, score 0 and the anchor at 0,-7.3, and with 100 left a second Undo opens
        // PopupOffer and costs nothing.
        string start = Board(Start());
        Run("shoot 2 0", "wait 12");
        Assert.NotEqual(0, S.GM.GetAnchorPos().x);

        string screen = Run("click Undo", "wait 0.5");
        Assert.Equal(start, Board(screen));
        Assert.Contains("score 0 | stars 0 | balls 50 | diamonds 100 |", screen);
        Assert.Equal(new Vector3(0, -7.3f, 0), S.GM.GetAnchorPos());

        screen = Run("click Undo");
        Assert.StartsWith("popups: PopupIngame, PopupOffer\n", screen);
        Assert.Contains("diamonds 100 |", screen);
    }

    [Fact]
    public void UndoEndsATurnAndForgetsTheShotOnANewMap()
    {
        // Undo before any shot still restores the board and takes 200 of 1000; OnUndo in mid-turn
        // stops every ball and takes 200 more.
        string start = Board(Level(1, 1000));
        Assert.Equal(start, Board(Run("click Undo", "wait 0.5")));
        Assert.Equal(800, S.Player.m_Diamond);

        Run("shoot 2 0", "wait 1");
        S.GM.OnUndo();
        string screen = Run("wait 0.5");
        Assert.Equal(start, Board(screen));
        Assert.Contains("score 0 | stars 0 | balls 50 | diamonds 600 | boosters 0/0/0/0/0\naim dots: 0 | balls in flight: 0 | speed x1", screen);
        Assert.Contains("score 100 | stars 2 | balls 50 |", Run("shoot 2 0", "wait 12"));

        // After LoadMap(3), Undo gives back map 3's start board.
        S.GM.LoadMap(3);
        start = Board(Run("wait 2"));
        Assert.Equal(start, Board(Run("click Undo", "wait 0.5")));
    }

    [Fact]
    public void PooledBallsAndBlocksComeBackAndAreReused()
    {
        Start();
        // Inactive clones count too: 13 Block1 at start, then 100 Ball with none flying and 15
        // EffectScoreAdd after AddBall and a turn.
        Assert.Equal(13, Copies("Block1"));
        Run("click BoosterAddBall", "shoot 2 0", "wait 15");
        Assert.Equal(100, Copies("Ball"));
        Assert.Empty(Flying());
        Assert.Equal(15, Copies("EffectScoreAdd"));

        // LoadMap(1) and another turn create no more copies: still 13 Block1 at 13 distinct places
        // and 100 Ball, so the pooled objects are reused.
        S.GM.LoadMap(1);
        Assert.Equal(13, Copies("Block1"));
        Assert.Equal(13, Blocks().Select(b => b.transform.position).Distinct().Count());
        Run("shoot 2 0", "wait 12");
        Assert.Equal(100, Copies("Ball"));
    }

    [Theory]
    [InlineData(1, 65, 130)]
    [InlineData(3, 320, 640)]
    public void ScoreBarFollowsTheScoreAgainstTheMapsThresholds(int map, int star2, int star3)
    {
        // For map 1: 10 points give 1 star, 54 more reach 64 with no sound, 1 more reaches 65 for
        // 2 stars and Star2, and 65 more reach 130 for 3 stars and Star3.
        Start();
        S.GM.LoadMap(map);
        Run("wait 2");

        S.GM.AddScore(10);
        Assert.Contains("score 10 | stars 1 |", Cmd.Show());
        S.GM.AddScore(star2 - 11);
        string screen = Cmd.Show();
        Assert.Contains("  ScoreBar/Score: " + (star2 - 1) + "\n", screen);
        Assert.DoesNotContain("sounds:", screen);
        S.GM.AddScore(1);
        screen = Cmd.Show();
        Assert.Contains("stars 2 |", screen);
        Assert.Contains("sounds: Star2\n", screen);
        S.GM.AddScore(star3 - star2);
        screen = Cmd.Show();
        Assert.Contains("score " + star3 + " | stars 3 |", screen);
        Assert.Contains("sounds: Star3\n", screen);
    }
}
