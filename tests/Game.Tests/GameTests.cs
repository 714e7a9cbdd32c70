/*
 * Drives the game scene through the SceneTest helpers and checks scene objects, static game state
 * and the log. Play feeds steps (UI clicks, running for some seconds, controller presses and
 * angles, keys, sent messages) and returns what they logged, while output keeps everything logged
 * so far. Private calls MoveListener methods such as ChangeLane and ChangeStante by name, and
 * Place puts a chosen hamper or prop type into a lane at a given z, so collisions, swings and
 * pickups can be set up without waiting for the level table. Roll seeds UnityEngine.Random so the
 * next random choice falls in a chosen band.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
    /// <summary>
    /// Both look objects up by hierarchy path; Showing reads activeInHierarchy, so an object that
    /// is active itself still counts as hidden under an inactive parent.
    /// </summary>
    static Vector3 Pos(string path) { return Player.Find(path).transform.position; }
    static bool Showing(string path) { return Player.Find(path).activeInHierarchy; }

    [Fact]
    public void SceneStartCachesVoicesBuildsPoolsAndReadsLevels()
    {
        // Before any step is played, the log already reports the two levels, the three hamper
        // pools exist in this key order and the star pool holds 36 instances.
        Assert.Contains("总共有2关", output.ToString());
        Assert.Equal(new[] { "hamper1", "hamper2", "hamper3" }, GameManager.HamperPools.pools.Keys);
        Assert.Equal(36, GameManager.PropPools.pools["star"].Length);
        Assert.True(Showing("Canvas/play_btn"));
    }

    [Fact]
    public void PlayCountsDownThenRunsWithTheCameraAndMenuBehind()
    {
        // 1.5 s after the play button the countdown image shows the sprite named 2; three more
        // seconds finish the countdown and start the run.
        Play("ui Canvas/play_btn", "run 1.5");
        Assert.Equal("2", Player.Find("MainCamera/Canvas/ctiem/number").GetComponent<Image>().sprite.name);
        string log = Play("run 3");
        Assert.Contains("play 一起玩游戏", log);
        // The clip logged as 开始 must be played before the music starts.
        Assert.True(log.IndexOf("play 开始") < log.IndexOf("play music"));
        float z = Hero.hero.transform.position.z;
        Assert.InRange(z, 15, 21);
        // The camera trails the hero by 7 in z and the menu canvas sits 0.93 in front of the
        // camera: with the hero at 18 the camera is at 11 and the canvas at 11.93.
        Assert.Equal(z - 7, Camera.main.transform.position.z, 3);
        Assert.Equal(z - 7 + 0.93f, Pos("Canvas").z, 3);
    }

    [Fact]
    public void TrackMarkersRecycleRoadsStreamObjectsAndPreloadTheNextLevel()
    {
        // After ClearTutorial, one second of running is enough for the markers to have moved a
        // road beyond z 120, shown objects at 120 or more, logged the load of level 1 and placed a
        // trigger at z 200.
        ClearTutorial();
        Play("run 1");
        Assert.Contains(GameManager.Roads.Roads, r => r.position.z > 120);
        Assert.Contains(GameManager.HamperPools.visibleObj.Concat(GameManager.PropPools.visibleObj), o => o.position.z >= 120);
        Assert.Contains("加载第1数据", output.ToString());
        Assert.Contains(GameManager.Instance.levelTrigger.Cast<Transform>(), g => g.position.z == 200);
    }

    [Fact]
    public void ALaneChangeMovesTheHeroWithTheTipsArrowAndTheSpeedMarkerSpeedsUp()
    {
        StartRun();
        // ChangeLane acts before any frame runs: the Left flag and tips arrow show at once, and
        // 0.5 s later the hero is at x -2.5 with both cleared.
        Private<object>(MoveListener.Instance, "ChangeLane", HeroPos.Left);
        Assert.True(Hero.animator.GetBool("Left") && Showing("hero/tips"));
        Play("run 0.5");
        Assert.Equal(-2.5f, Hero.hero.transform.position.x);
        Assert.Equal(HeroPos.Left, MoveListener.Instance.OnLine);
        Assert.False(Hero.animator.GetBool("Left") || Showing("hero/tips"));
        // From the left lane a Right request crosses two lane widths, -2.5 to 2.5, within the same
        // 0.5 s.
        Private<object>(MoveListener.Instance, "ChangeLane", HeroPos.Right);
        Play("run 0.5");
        Assert.Equal((2.5f, HeroPos.Right), (Hero.hero.transform.position.x, MoveListener.Instance.OnLine));
        // HP is raised so hits during the 30 s cannot end the run before the speed marker;
        // heroSpeed then reads 28, against 20 after Back.
        Hero.HP = 1000;
        Play("run 30");
        Assert.Contains("30秒加速", output.ToString());
        Assert.Equal(28, MoveListener.Instance.heroSpeed);
    }

    [Fact]
    public void ChangeLaneFromEachLane()
    {
        MoveListener move = MoveListener.Instance;
        (HeroPos from, HeroPos to, HeroState state)[] cases =
        {
            (HeroPos.Middle, HeroPos.Left, HeroState.Left), (HeroPos.Middle, HeroPos.Right, HeroState.Right),
            (HeroPos.Left, HeroPos.Middle, HeroState.Right), (HeroPos.Right, HeroPos.Middle, HeroState.Left),
            (HeroPos.Left, HeroPos.Right, HeroState.Right), (HeroPos.Right, HeroPos.Left, HeroState.Left),
        };
        foreach (var c in cases)
        {
            // No frame runs between calls, so each case sets OnLine and MoveState by hand; a
            // two-lane jump gets the same state as a one-lane step that way.
            move.OnLine = c.from;
            move.MoveState = HeroState.Forward;
            Private<object>(move, "ChangeLane", c.to);
            Assert.Equal(c.state, move.MoveState);
        }
        // OnLine still holds Right from the last case, so a Right request takes the same-lane
        // branch, logs 已在当前列 and leaves MoveState at Forward.
        move.MoveState = HeroState.Forward;
        Private<object>(move, "ChangeLane", HeroPos.Right);
        Assert.Equal(HeroState.Forward, move.MoveState);
        Assert.Contains("已在当前列", output.ToString());
        // While MoveState is SpeedUP a lane request leaves it unchanged.
        move.MoveState = HeroState.SpeedUP;
        Private<object>(move, "ChangeLane", HeroPos.Left);
        Assert.Equal(HeroState.SpeedUP, move.MoveState);
    }

    /// <summary>
    /// Finds the lowest seed whose first System.Random draw from 0 to 99 lies in [min, max) and
    /// seeds UnityEngine.Random with it; the tests rely on the next UnityEngine.Random draw
    /// matching. A band that is empty or outside 0 to 99 is never met and the loop does not end.
    /// </summary>
    static void Roll(int min, int max)
    {
        int seed = 0;
        while (new System.Random(seed).Next(0, 100) is int r && (r < min || r >= max)) seed++;
        UnityEngine.Random.InitState(seed);
    }

    [Fact]
    public void ChangeStanteBands()
    {
        MoveListener move = MoveListener.Instance;
        // Bands pinned here: 40 to 69 keeps Forward at speed 20, 70 to 99 adds 0.5 (20 to 20.5)
        // unless the speed is already 30, 0 to 19 turns right and 20 to 39 turns left.
        Roll(40, 70);
        Private<object>(move, "ChangeStante");
        Assert.Equal((HeroState.Forward, 20f), (move.MoveState, move.heroSpeed));
        Roll(70, 100);
        Private<object>(move, "ChangeStante");
        Assert.Equal(20.5f, move.heroSpeed);
        move.heroSpeed = 30;
        Roll(70, 100);
        Private<object>(move, "ChangeStante");
        Assert.Equal(30, move.heroSpeed);
        Roll(0, 20);
        Private<object>(move, "ChangeStante");
        Assert.Equal(HeroState.Right, move.MoveState);
        move.MoveState = HeroState.Forward;
        Roll(20, 40);
        Private<object>(move, "ChangeStante");
        Assert.Equal(HeroState.Left, move.MoveState);
        move.MoveState = HeroState.Forward;
        // In the right lane the right-turn band gives Left, as there is no lane further right.
        move.OnLine = HeroPos.Right;
        Roll(0, 20);
        Private<object>(move, "ChangeStante");
        Assert.Equal(HeroState.Left, move.MoveState);
    }

    [Fact]
    public void LevelsShowTheirBannerAndAdvance()
    {
        Play("ui Canvas/play_btn", "run 5");
        // currentLevel counts from 0 while the banner reads Level1; the changeLane marker moves
        // from z 120 to 325 once level index 1 begins.
        Assert.Equal("Level1", Player.Find("MainCamera/Canvas/levelt/Text").GetComponent<Text>().text);
        Assert.Contains("[dotween] restart levelt", output.ToString());
        Assert.Equal(0, GameManager.Instance.currentLevel);
        Assert.Equal(120, Pos("changeLane").z);
        ClearTutorial();
        Hero.HP = 1000;
        Play("run 15");
        Assert.Equal(1, GameManager.Instance.currentLevel);
        Assert.Equal("Level2", Player.Find("MainCamera/Canvas/levelt/Text").GetComponent<Text>().text);
        Assert.Equal(325, Pos("changeLane").z);
    }

    [Fact]
    public void TheLevelTableGivesRangesGuidesObstaclesAndTheObjMarker()
    {
        // Each level's pair reads as a range; level 0's pair 0 and 3 goes with four triggers, at
        // 20, 50, 80 and 120.
        Assert.Equal(new[] { new[] { 0, 3 }, new[] { 4, 9 } }, GameManager.leveslData);
        GameManager.Instance.CheckpointsInitialization(0);
        Assert.Equal(new float[] { 20, 50, 80, 120 }, GameManager.Instance.levelTrigger.Cast<Transform>().Select(g => g.position.z));
        // Each obstacle sits 7.5 beyond its trigger (20 + 7.5 = 27.5) in the middle lane; a
        // nonzero x appends "?" so a misplaced one shows up in the failure.
        Assert.Equal(new[] { "hamper1 27.5", "hamper2 57.5", "hamper3 87.5" }, GameManager.HamperPools.visibleObj.Select(o => o.name + " " + o.position.z + (o.position.x == 0 ? "" : "?")));
        // Vectors are compared through ToString, so the check holds at the precision that string
        // prints.
        Assert.Equal(new Vector3(0, 0, 40).ToString(), Pos("objUpdate").ToString());
        Assert.True(Showing("objUpdate"));
        Assert.Null(new TxtData("Missing").Data);
        Assert.Contains("场景数据文件不存在", output.ToString());
        // Resources.root points at the test folder only for the two loads and is restored before
        // the asserts, so a failing assert leaves it unchanged.
        string root = Resources.root;
        Resources.root = data;
        Directory.CreateDirectory(Path.Combine(data, "LevelData"));
        File.WriteAllText(Path.Combine(data, "LevelData", "Saved.txt"), "8,2\r\n20,0\r\n");
        File.WriteAllText(Path.Combine(data, "LevelData", "Bad.txt"), "8,2\n20,x\n");
        TxtData saved = new TxtData("Saved"), bad = new TxtData("Bad");
        Resources.root = root;
        // Saved uses CRLF line ends and still parses to two rows; Bad has x in a number field and
        // yields null Data rather than a partial table.
        Assert.Equal(new[] { new[] { 8, 2 }, new[] { 20, 0 } }, saved.Data);
        Assert.Null(bad.Data);
    }

    [Fact]
    public void TheTutorialStopsAtTheObstacleAndItsClearingResumes()
    {
        Play("ui Canvas/play_btn", "run 5");
        // Five seconds in, the run reaches the tutorial obstacle: TEACH, animator speed 0, the
        // left arrow showing and hamper1 held as currentProp.
        Assert.Equal(GameStante.TEACH, GameManager.gameStante);
        Assert.Equal(0, Hero.animator.speed);
        Assert.True(Showing("MainCamera/Canvas/Tutorials/left"));
        Assert.Equal("hamper1", MoveListener.currentProp.name);
        Play("run 1");
        // A further second leaves the hero at about 20.8 (to one decimal), so the run stays halted
        // until the swing.
        Assert.Equal(20.8f, Hero.hero.transform.position.z, 1);
        // Holding the trigger with yaw 60 and shake 20 is the swing that clears the tutorial and
        // restores START and animator speed 1.
        Play("joy press trigger", "joy yaw 60 shake 20", "run 0.1");
        Assert.Equal(GameStante.START, GameManager.gameStante);
        Assert.Equal(1, Hero.animator.speed);
        Assert.False(Showing("MainCamera/Canvas/Tutorials") || Showing("MainCamera/Canvas/Tutorials/left") || GameManager.isGuide);
    }

    [Fact]
    public void SwingsPushLiftAndStrikeObstaclesAndTheFenceBlastsThem()
    {
        Play("ui Canvas/play_btn", "run 5");
        Transform bench = MoveListener.currentProp.transform;
        // A right swing pushes the bench from the middle to x 2.5 within 0.06 s; 0.2 s later it is
        // hidden and an fx clone exists.
        Play("joy press trigger", "joy yaw 60 shake 20", "run 0.06");
        Assert.Equal(2.5f, bench.position.x);
        Play("run 0.2");
        Assert.False(bench.gameObject.activeSelf);
        Assert.Contains(Engine.Objects, o => o.name == "fx(Clone)");
        // After releasing and running 1.5 s to the next obstacle, pitch -60 lifts the barrel to
        // height 1 within 0.04 s; 0.1 s later it is hidden.
        Play("joy release trigger", "joy yaw 0 shake 0", "run 1.5", "joy press trigger", "joy pitch -60 shake 20", "run 0.04");
        Transform barrel = MoveListener.currentProp.transform;
        Assert.Equal(1, barrel.position.y);
        Play("run 0.1", "joy release trigger", "joy pitch 0 shake 0");
        Assert.False(barrel.gameObject.activeSelf);
        // Pitch 60 is the strike: currentProp is cleared, a lightningMAX clone appears and the
        // state stays START.
        Play("run 1.5", "joy press trigger", "joy pitch 60 shake 20", "run 0.04");
        Assert.Null(MoveListener.currentProp);
        Assert.Contains(Engine.Objects, o => o.name == "lightningMAX(Clone)");
        Assert.Equal(GameStante.START, GameManager.gameStante);
        Play("joy release trigger", "joy pitch 0 shake 0", "run 0.02");
        // Setting currentProp and Hero.operation by hand arms a swing without the trigger; a right
        // swing moves a lane-One bench from -2.5 to 0, one lane width.
        bench = Place(HamperType.Bench, InTheColumn.One, 300);
        MoveListener.currentProp = bench.gameObject;
        Hero.operation = true;
        Play("joy yaw 60 shake 20", "run 0.2");
        Assert.Equal(0, bench.position.x);
        barrel = Place(HamperType.Barrel, InTheColumn.One, 320);
        MoveListener.currentProp = barrel.gameObject;
        Hero.operation = true;
        // Held 0.06 s, the lift raises the barrel to 2, against 1 after 0.04 s above.
        Play("joy yaw 0 pitch -60", "run 0.06");
        Assert.Equal(2, barrel.position.y);
    }

    [Fact]
    public void APushedBenchPushesTheBenchItRunsInto()
    {
        Transform left = Place(HamperType.Bench, InTheColumn.One, 30), middle = Place(HamperType.Bench, InTheColumn.Two, 30);
        MoveListener.currentProp = left.gameObject;
        Hero.operation = true;
        // The shake lasts one 0.02 s step; pushing the left bench right leaves it at -2.5 and
        // moves the middle bench it meets on to 2.5.
        Play("joy yaw 60 shake 20", "run 0.02", "joy shake 0", "run 0.2");
        Assert.Equal((-2.5f, 2.5f), (left.position.x, middle.position.x));
        MoveListener.currentProp = middle.gameObject;
        Hero.operation = true;
        // Yaw 300 swings 60 degrees the other way; with a barrel moved to x 0 beside it the bench
        // stays at 2.5 and the log names hamper2 as the object on its left.
        Place(HamperType.Barrel, InTheColumn.Three, 30).position = new Vector3(0, 0, 30);
        Play("joy yaw 300 shake 20", "run 0.02", "joy shake 0", "run 0.2");
        Assert.Equal(2.5f, middle.position.x);
        Assert.Contains("左边对象为hamper2", output.ToString());
    }

    [Fact]
    public void HitsCostHpBlinkAndRecycleUnlessShielded()
    {
        StartRun();
        // A middle-lane barrel at z 10 costs one HP (5 to 4), switches to MAMAGE and hides its
        // renderer to blink; 3 s later it is recycled and START is back.
        Transform barrel = Place(HamperType.Barrel, InTheColumn.Two, 10);
        Play("run 0.5");
        Assert.Equal(4, Hero.HP);
        Assert.Equal(GameStante.MAMAGE, GameManager.gameStante);
        Assert.Contains("play 碰撞1", output.ToString());
        Assert.False(barrel.GetComponent<MeshRenderer>().enabled);
        Play("run 3");
        Assert.False(barrel.gameObject.activeSelf);
        Assert.Equal(GameStante.START, GameManager.gameStante);
        // The bonsai trips the hero and costs another HP, leaving 3 before the shield.
        Transform bonsai = Place(HamperType.Bonsai, InTheColumn.Two, Hero.hero.transform.position.z + 5);
        Play("run 0.4");
        Assert.True(Hero.animator.GetBool("Trip"));
        Assert.Contains("play 碰撞3", output.ToString());
        Play("run 3");
        Hero.hero.God();
        barrel = Place(HamperType.Barrel, InTheColumn.Two, Hero.hero.transform.position.z + 5);
        Play("run 0.4");
        // With God's shield on, the barrel costs nothing and is recycled within 0.4 s instead of
        // after the blink.
        Assert.Equal(3, Hero.HP);
        Assert.False(barrel.gameObject.activeSelf);
    }

    [Fact]
    public void TheLastHpEndsTheRun()
    {
        StartRun();
        // With one HP a bench hit ends the run: OVER, the clearing menu, the Lose flag, the 遗憾2
        // clip and the music stopped.
        Hero.HP = 1;
        Place(HamperType.Bench, InTheColumn.Two, 10);
        string log = Play("run 0.5");
        Assert.Equal(GameStante.OVER, GameManager.gameStante);
        Assert.True(Showing("Canvas/clearing") && Hero.animator.GetBool("Lose"));
        Assert.Contains("play 遗憾2", log);
        Assert.Contains("stop music", log);
    }

    Prop Absorb(int type)
    {
        // The int is cast to HamperType because Place takes that enum for both pools; below, 4
        // gives gold, 2 HP, 3 the shield and 1 lightning.
        Transform prop = Place((HamperType)type, InTheColumn.One, Hero.hero.transform.position.z + 20, GameManager.PropPools);
        prop.GetComponent<Prop>().isAbsorb = true;
        Play("run 0.2");
        Assert.False(prop.gameObject.activeSelf);
        return prop.GetComponent<Prop>();
    }

    [Fact]
    public void PickupsGiveGoldHpShieldAndLightning()
    {
        StartRun();
        Absorb(4);
        Assert.Equal(1, Hero.Gold);
        Assert.Contains("play ding", output.ToString());
        Hero.HP = 1;
        Absorb(2);
        // One pickup takes HP from 1 to 4; a second would make 7 but stops at 5.
        Assert.Equal(4, Hero.HP);
        Absorb(2);
        Assert.Equal(5, Hero.HP);
        Absorb(3);
        Assert.True(Hero.Defend && Showing("hero/Shield"));
        // Two obstacles ahead are hidden by one lightning pickup, with two Lightning clones made.
        Transform a = Place(HamperType.Bench, InTheColumn.One, 30), b = Place(HamperType.Barrel, InTheColumn.Three, 40);
        Absorb(1);
        Play("run 0.2");
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "Lightning(Clone)"));
    }

    [Fact]
    public void PropsAreAbsorbedByReturnClickAndTrigger()
    {
        StartRun();
        float z = Hero.hero.transform.position.z;
        Transform first = Place((HamperType)4, InTheColumn.One, z + 17, GameManager.PropPools);
        // Return absorbs a star 17 ahead in lane One; a click on the star's path absorbs one in
        // the middle lane 40 ahead.
        Play("run 0.02", "key Return");
        Assert.True(first.GetComponent<Prop>().isAbsorb);
        Play("run 0.3");
        Transform second = Place((HamperType)4, InTheColumn.Two, z + 40, GameManager.PropPools);
        Play("run 0.02", "click GameManager/prop/star");
        Assert.True(second.GetComponent<Prop>().isAbsorb);
        Play("run 0.3");
        Transform third = Place((HamperType)4, InTheColumn.One, Hero.hero.transform.position.z + 40, GameManager.PropPools);
        Play("run 0.02", "click GameManager/prop/star");
        // isAbsorb is cleared after the click so only the trigger press can set it again; that
        // press also leaves Hero.operation false.
        third.GetComponent<Prop>().isAbsorb = false;
        Play("joy press trigger");
        Assert.True(third.GetComponent<Prop>().isAbsorb);
        Assert.False(Hero.operation);
    }

    [Fact]
    public void TheHudShowsHpDistanceGoldAndTheShieldTimer()
    {
        StartRun();
        Hero.Gold = 3;
        Hero.HP = 4;
        Hero.hero.God();
        Play("run 1.5");
        // The distance label may read up to 1.4 below the hero's z.
        Assert.InRange(Hero.hero.transform.position.z - int.Parse(Hero.hero.distanceTxt.text.Replace(" M", "")), 0, 1.4f);
        Assert.Equal(("3", 4f), (Hero.hero.goldTxt.text, Hero.hero.hpSlider.value));
        // 1.5 s into the shield its ring is about half full, fitting a shield of about 3 s; 2 s
        // later, 3.5 s in all, it is gone.
        Assert.InRange(Hero.hero.time_ui.fillAmount, 0.45f, 0.55f);
        Play("run 2");
        Assert.False(Hero.Defend || Showing("hero/Shield"));
    }

    [Fact]
    public void TheGameOverMenuRevivesOnceRestartsAndEnds()
    {
        StartRun();
        GameManager.GameOver();
        Assert.Contains("revive(http://www.gamesite.example)", Play("ui Canvas/clearing/revive"));
        // Delivering Revive with ok to the hero restores 5 HP, turns the shield on and resumes
        // START.
        Play("send hero Revive ok");
        Assert.Equal((5, true, GameStante.START), (Hero.HP, Hero.Defend, GameManager.gameStante));
        Assert.False(Showing("Canvas/clearing"));
        GameManager.GameOver();
        // Splitting on "revive(" counts earlier requests plus one; an unchanged count after the
        // second click shows no new request, so revive is offered once.
        int asked = output.ToString().Split("revive(").Length;
        Play("ui Canvas/clearing/revive");
        Assert.Equal(asked, output.ToString().Split("revive(").Length);
        Play("ui Canvas/clearing/res");
        Assert.Equal(GameStante.PAUSE, GameManager.gameStante);
        Assert.True(Showing("Canvas/play_btn") && !Showing("Canvas/clearing"));
        GameManager.GameOver();
        Play("ui Canvas/clearing/end_btn");
        Assert.True(Application.quit);
    }

    [Fact]
    public void SelectModeWrapsAndRunsTheChoice()
    {
        StartRun();
        GameManager.GameOver();
        // Down steps res, end_btn, revive and wraps; selection starts on res, so one Down whitens
        // end_btn, a second wraps to revive, and two Ups return to res.
        Play("run 0.02", "key DownArrow");
        Assert.Equal(Color.white, Player.Find("Canvas/clearing/end_btn").GetComponent<Image>().color);
        Play("key DownArrow");
        Assert.Equal(Color.white, Player.Find("Canvas/clearing/revive").GetComponent<Image>().color);
        Assert.Equal(Color.gray, Player.Find("Canvas/clearing/end_btn").GetComponent<Image>().color);
        Play("key UpArrow", "key UpArrow");
        Assert.Equal(Color.white, Player.Find("Canvas/clearing/res").GetComponent<Image>().color);
        // From res, DpadUp selects revive and Return runs it.
        Play("joy press DpadUp", "key Return");
        Assert.Contains("revive(", output.ToString());
    }

    [Fact]
    public void ThePauseMenuContinuesAndRestarts()
    {
        StartRun();
        GameManager.gameStante = GameStante.PAUSE;
        Time.timeScale = 0;
        // continue undoes the pause by hand-set state: START and timeScale 1 again.
        Play("active MainCamera/Canvas/pause on", "ui MainCamera/Canvas/pause/continue");
        Assert.Equal((GameStante.START, 1f), (GameManager.gameStante, Time.timeScale));
        Assert.False(Showing("MainCamera/Canvas/pause"));
        // restart returns to PAUSE with the hero back at z 0.
        Play("active MainCamera/Canvas/pause on", "ui MainCamera/Canvas/pause/restart");
        Assert.Equal(GameStante.PAUSE, GameManager.gameStante);
        Assert.Equal(0, Hero.hero.transform.position.z);
    }

    [Fact]
    public void BackReturnsEveryPartToTheMenu()
    {
        ClearTutorial();
        Hero.Gold = 2;
        Hero.hero.God();
        Private<object>(MoveListener.Instance, "ChangeLane", HeroPos.Left);
        GameManager.Instance.Back();
        Assert.Equal((Vector3.zero.ToString(), 180f), (Hero.hero.transform.position.ToString(), Hero.hero.transform.eulerAngles.y));
        // The camera at z -7 keeps the same 7 gap to the hero at 0 seen during play.
        Assert.Equal(new Vector3(0, 1.5f, -7).ToString(), Camera.main.transform.position.ToString());
        // Roads are 30 apart: five at 0 to 120 and the sixth at -30, behind the hero.
        Assert.Equal(new float[] { 0, 30, 60, 90, 120, -30 }, GameManager.Roads.Roads.Select(r => r.position.z));
        Assert.Equal(0, Pos("_road").z);
        Assert.True(Showing("Canvas/play_btn") && !Showing("MainCamera/Canvas/levelt") && !Showing("hero/tips"));
        Assert.Empty(GameManager.HamperPools.visibleObj);
        // Triggers and counters are read after one 0.02 s step, not right after Back.
        Play("run 0.02");
        Assert.Empty(GameManager.Instance.levelTrigger.Cast<Transform>());
        Assert.Equal((0, 0, 5, 0, false), (GameManager.Instance.currentLevel, MoveListener.step, Hero.HP, Hero.Gold, Hero.Defend));
        Assert.Equal((HeroState.Forward, 20f, GameStante.PAUSE), (MoveListener.Instance.MoveState, MoveListener.Instance.heroSpeed, GameManager.gameStante));
        Assert.False(Hero.animator.GetBool("Left") || Hero.animator.GetBool("Run"));
    }

    [Fact]
    public void TheMainMenuBackButtonQuits()
    {
        Assert.Contains("[app] quit", Play("ui Canvas/back"));
        Assert.True(Application.quit);
    }

    [Fact]
    public void EscapeTwiceWithinThreeSecondsQuits()
    {
        Assert.Contains("showmessage(Once again, the end.)", Play("key Escape"));
        // The press after 3.1 s is too late to quit but starts a new window, since the press 2.5 s
        // after it quits.
        Play("run 3.1", "key Escape");
        Assert.False(Application.quit);
        Play("run 2.5", "key Escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void TheLightningBeamFollowsTheLockOrLeadsTheHero()
    {
        Transform beam = Player.Find("LightningLock").transform;
        Play("run 0.02");
        // With no lock the beam is at z 5, five ahead of the hero at 0; in the tutorial it sits at
        // 27.2, by the first obstacle at 27.5.
        Assert.Equal(new Vector3(0, 1, 5).ToString(), beam.position.ToString());
        Play("ui Canvas/play_btn", "run 5");
        Assert.Equal(new Vector3(0, 1, 27.2f).ToString(), beam.position.ToString());
        // The beam's particle length equals its distance to the hero's LookPos_candy, so it
        // reaches the hero.
        Assert.Equal(Vector3.Distance(beam.position, Pos("hero/LookPos_candy")), beam.Find("lightning").GetComponent<ParticleSystemRenderer>().lengthScale, 3);
    }

    [Fact]
    public void EffectsFollowTheirCurves()
    {
        // The curve rises 0 to 1 over 5 s and falls back by 10 s; at t = 5 the button scale is
        // 1.1, the arrow alpha 1 and its x -0.2.
        AnimationCurve wave = new AnimationCurve(new Keyframe(0, 0), new Keyframe(5, 1), new Keyframe(10, 0));
        Play("run 0.5");
        Assert.Equal(1 + 0.1f * wave.Evaluate(Time.time), Player.Find("Canvas/play_btn").transform.localScale.x, 4);
        Play("ui Canvas/play_btn", "run 5");
        GameObject arrow = Player.Find("MainCamera/Canvas/Tutorials/left");
        Assert.Equal(0.3f + 0.7f * wave.Evaluate(Time.time), arrow.GetComponent<Image>().color.a, 4);
        Assert.Equal(-0.2f * wave.Evaluate(Time.time), arrow.transform.localPosition.x, 4);
    }

    [Fact]
    public void FencesSetTheirParticlesTrailAndCollider()
    {
        Play("ui Canvas/play_btn", "run 0.1");
        var fences = Engine.Objects.Where(o => o.name == "Fence(Clone)").Select(o => o.GetComponent<Fence>()).ToList();
        Assert.Equal(6, fences.Count);
        foreach (Fence f in fences)
        {
            // A collider centred at half its height spans from the fence's origin up: 185 tall
            // centred at 92.5 covers 0 to 185.
            Assert.Equal(f.Length, f.transform.Find("fx/bottom").GetComponent<ParticleSystemRenderer>().lengthScale);
            Assert.Equal(f.Length, f.transform.Find("fx/trail_b").localPosition.y);
            BoxCollider box = f.GetComponent<BoxCollider>();
            Assert.Equal((f.Length, f.Length / 2), (box.size.y, box.center.y));
        }
        // Six fences, three of each length, in creation order.
        Assert.Equal(new float[] { 185, 185, 185, 142.5f, 142.5f, 142.5f }, fences.Select(f => f.Length));
    }

    [Fact]
    public void TheIceAxeFollowsTheControllerAndStartRecentres()
    {
        Play("joy yaw 40 pitch 10 shake 3", "run 0.04");
        // Pitch maps to x and yaw to y of the axe's angles; shake 3 shows as an acceleration of 3
        // on z in the debug text.
        Assert.Equal(new Vector3(10, 40, 0).ToString(), Player.Find("Joy/IceAxe").transform.localEulerAngles.ToString());
        Assert.Equal("(0.0, 0.0, 3.0)", Player.Find("MainCamera/Canvas/debug").GetComponent<Text>().text);
        // Start recentres, returning the axe to zero angles.
        Play("joy press Start", "run 0.04");
        Assert.Equal(Vector3.zero.ToString(), Player.Find("Joy/IceAxe").transform.localEulerAngles.ToString());
    }

    [Fact]
    public void TheOlderHamperPoolsFillOverFixedStepsShowRowsAndRecycle()
    {
        HamperPools pools = Player.Find("HamperPools").GetComponent<HamperPools>();
        // The older pools add over fixed steps: one after 1 s, three after 2.5 s, with shown
        // hampers between z 20 and 115.
        Play("active HamperPools on", "run 1");
        Assert.Single(pools.hamperPools);
        Play("run 1.5");
        Assert.Equal(3, pools.hamperPools.Count);
        Assert.All(pools.visibleHamper.SelectMany(r => r), h => Assert.InRange(h.transform.position.z, 20, 115));
        Hamper shown = pools.visibleHamper.SelectMany(r => r).First();
        pools.Recycle(shown.transform);
        Assert.False(shown.gameObject.activeSelf);
        var oldest = pools.visibleHamper.First(r => r.Count > 0);
        // After UpdataProp there are five rows; the oldest row's hampers are hidden or reused in
        // the newest row, at local z 80 to 95.
        pools.UpdataProp(Player.Find("objUpdate").transform);
        Assert.Equal(5, pools.visibleHamper.Count);
        Assert.All(oldest, h => Assert.True(!h.gameObject.activeSelf || pools.visibleHamper.Last().Contains(h)));
        Assert.All(pools.visibleHamper.Last(), h => Assert.InRange(h.transform.localPosition.z, 80, 95));
    }

    [Fact]
    public void PoolsPlaceTypesInLanesLimitRowsAndRecycle()
    {
        ObjectsPools pools = GameManager.HamperPools;
        // Lane Three puts the bonsai, pool hamper3, at x 2.5.
        Transform bonsai = Place(HamperType.Bonsai, InTheColumn.Three, 50);
        Assert.Equal(("hamper3", 2.5f, InTheColumn.Three), (bonsai.name, bonsai.position.x, bonsai.GetComponent<Hamper>().Column));
        // NULL and the undefined type 9 place nothing, so only the bonsai is visible.
        Place(HamperType.NULL, InTheColumn.One, 50);
        Place((HamperType)9, InTheColumn.One, 50);
        Assert.Single(pools.visibleObj);
        for (int i = 0; i < 40; i++) Place(HamperType.Bench, InTheColumn.One, 60);
        // 37 is the bonsai plus 36 benches: the 40 requests stop at the 36 the bench pool holds.
        Assert.Equal(37, pools.visibleObj.Count);
        pools.RecycleAll();
        Assert.Empty(pools.visibleObj);
        for (int i = 0; i < 30; i++)
        {
            // Rows 1000 apart keep each call's rows separate; benches never share a row with other
            // types and come at most two to a row.
            pools.ShowObstacles(new Vector3(0, 0, 1000 * i));
            foreach (var row in pools.visibleObj.GroupBy(o => o.position.z))
            {
                int benches = row.Count(o => o.name == "hamper1");
                Assert.True(benches == 0 || (benches <= 2 && benches == row.Count()));
            }
            pools.RecycleAll();
        }
        bonsai = Place(HamperType.Bonsai, InTheColumn.Three, 50);
        // Recycle hides the bonsai, moves it to the origin and drops it from visibleObj.
        pools.Recycle(bonsai);
        Assert.Equal((false, Vector3.zero.ToString()), (bonsai.gameObject.activeSelf, bonsai.position.ToString()));
        Assert.Empty(pools.visibleObj);
    }
}
