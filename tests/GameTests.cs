// One test a job of the game (shared/JOBS.md), played through the example's scenes, then the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Xunit;

public class GameTests
{
    interface ITweenable { }
    class Tweened : Component, ITweenable { }

    static AudioManager Audio => AudioManager.inst;
    static string Music => Audio.bgm.isPlaying ? Audio.bgm.clip.name : "-";
    static VirusA A => VirusA._inst;
    static VirusB B => VirusB._inst;
    static GameManager Game => GameManager._Main;

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
            Assert.True(Host.Run(line), line);
    }

    static void Round()
    {
        Host.Begin();
        Play("click Play");
    }

    static bool Shown(string name) => Engine.objects.Any(o => o.name == name && o.activeInHierarchy);
    static string Tile(int x, int y) => TerrainScript.inst.rd.FloorObj[x, y].GetComponent<Renderer>().material.mainTexture.name;

    [Fact]
    public void Menu_PlaysMusicAndItsButtonsLoadGameOrIntro()
    {
        Host.Begin();
        Assert.Equal("firstboss1", Music);
        Play("click Play");
        Assert.Equal("Game", Engine.scene);
        Host.Begin();
        Play("click intro");
        Assert.Equal("Intro", Engine.scene);
    }

    [Fact]
    public void Intro_PlaysMusicAndMenuButtonLoadsStart()
    {
        Host.Begin();
        Play("click intro");
        Assert.Equal("firstboss2", Music);
        Play("click menu");
        Assert.Equal("start", Engine.scene);
    }

    [Fact]
    public void Round_BuildsBoardOfOwnMaterialsWithFileAtOrigin()
    {
        Round();
        var floor = TerrainScript.inst.rd.FloorObj;
        Assert.Equal((10, 4), (floor.GetLength(0), floor.GetLength(1)));
        for (int x = 0; x < 10; x++)
            for (int y = 0; y < 4; y++)
            {
                Assert.Equal(x + y == 0 ? "file" : "floor", Tile(x, y));
                Assert.Equal(new Vector3(x, y, 1), floor[x, y].transform.position);
            }
        Assert.Equal(40, floor.Cast<GameObject>().Select(o => o.GetComponent<Renderer>().material).Distinct().Count());
        Assert.Equal("Gaming1", Music);
        Assert.Equal("10/300 MB", Game.Score.text);
    }

    [Fact]
    public void A_GrowsFiveASecondAndTwentyWhileBoot()
    {
        Round();
        Play("D", "wait 1");
        Assert.Equal("35 MB", A._Text.text);
        Play("A", "wait 1");
        Assert.Equal(55f, A.size);
    }

    [Fact]
    public void A_MovesOntoNeighbouringFileBehindLoadingBar()
    {
        Round();
        Play("D", "Space", "wait 2", "RightArrow");
        Assert.True(Shown("Loadingbar"));
        Assert.Equal(new Vector3(0, 0, 0), A.Loadingbar.transform.eulerAngles);
        Assert.Equal("Atransport1", Audio.sfx.played.Last());
        Play("wait 1");
        Assert.False(Shown("Loadingbar"));
        Assert.Equal(new Vector3(1, 0, -3), A.transform.position);
        Assert.Equal("AFinTransport1", Audio.sfx.played.Last());
    }

    [Fact]
    public void A_StaysWhenMoveLeadsToFloorOrOffBoard()
    {
        Round();
        // The cell that index wrapping would reach from x = -1.
        TerrainScript.inst.ChgFloor(new Vector2(9, 1), TerrainScript.Floor.File);
        Play("LeftArrow", "DownArrow", "UpArrow", "RightArrow");
        Assert.Equal(new Vector2(0, 0), A.pos);
        Assert.False(A.transforming);
        Assert.DoesNotContain("Atransport1", Audio.sfx.played);
    }

    [Fact]
    public void B_MovesWithWasdAndMakesFileOnlyOnFloor()
    {
        Round();
        int adds = 0;
        B._ani.events["Add"] = () => adds++;
        Play("D", "W", "D", "S", "A", "S", "Space");
        Assert.Equal(new Vector3(1, 0, -2.7f), B.transform.position);
        Assert.Equal(1, adds);
        Play("wait 1.4");
        Assert.Equal("floor", Tile(1, 0));
        Play("wait 0.2");
        Assert.Equal("file", Tile(1, 0));
        Play("Space", "wait 2");
        Assert.Equal(1, adds);
    }

    [Fact]
    public void Merge_ShowsAtAWhileSharingCellAndClearsApart()
    {
        Round();
        Assert.True(Game.Boot && Shown("Merge"));
        Assert.Equal(new Vector3(0, 0, -3.5f), Game.Merge.transform.position);
        Play("D");
        Assert.False(Game.Boot || Shown("Merge"));
    }

    [Fact]
    public void Defenses_WarnAfterFiveSecondsThenStrikeEveryThree()
    {
        Round();
        Play("D", "wait 4.9");
        Assert.Empty(Audio.sfx.played);
        Play("wait 0.1");
        bool blast = Shown("BlastWarning");
        Assert.True(blast ^ Shown("LaserWarning"));
        Assert.Equal(blast ? "Count1" : "Count2", Audio.sfx.played.Last());
        Play("wait 1.5");
        Assert.True(Shown(blast ? "Blast" : "Laser"));
        Assert.Equal(blast ? "Explosion1" : "Laser", Audio.sfx.played.Last());
        // A random strike may hit A at (0, 0), which ends the round.
        if (!A.IsDead)
        {
            Play("wait 3");
            Assert.Equal(2, Audio.sfx.played.Count(s => s.StartsWith("Count")));
        }
    }

    [Fact]
    public void Defenses_TurnOnlyHitCellsToFloorAndSpareAElsewhere()
    {
        Round();
        Play("D");
        var terrain = TerrainScript.inst;
        for (int x = 2; x < 5; x++)
            for (int y = 0; y < 4; y++)
                terrain.ChgFloor(new Vector2(x, y), TerrainScript.Floor.File);
        terrain.CreateDefense(new Vector2(2, 1), TerrainScript.Defense.方式);
        Play("wait 1.6");
        terrain.CreateDefense(new Vector2(4, 2), TerrainScript.Defense.直式);
        Play("wait 1.6");
        for (int x = 2; x < 5; x++)
            for (int y = 0; y < 4; y++)
                Assert.Equal(x == 4 || x < 4 && y is 1 or 2 ? "floor" : "file", Tile(x, y));
        // A blast on the top right cell strikes only the cells on the board and ends.
        terrain.ChgFloor(new Vector2(9, 3), TerrainScript.Floor.File);
        terrain.CreateDefense(new Vector2(9, 3), TerrainScript.Defense.方式);
        Play("wait 3.1");
        Assert.Equal("floor", Tile(9, 3));
        Assert.False(Shown("Blast"));
        Assert.False(A.IsDead);
    }

    [Fact]
    public void A_DiesWhenDefenseAimedWhileBootHitsItAndRoundStops()
    {
        Round();
        Play("wait 7");
        Assert.False(Shown("VirusA"));
        Assert.True(Shown("panel") && Shown("clean"));
        Assert.Equal("11", Music);
        Audio.sfx.played.Clear();
        Play("wait 4");
        Assert.Empty(Audio.sfx.played);
    }

    [Fact]
    public void Win_HoldsScoreAt300StopsRoundAndSuccessLoadsCrash()
    {
        Round();
        A.size = 290;
        Play("wait 1.1");
        Assert.Equal("300/300 MB", Game.Score.text);
        Assert.True(Shown("panel") && Shown("crash"));
        Assert.Equal("-", Music);
        Play("D", "wait 5");
        Assert.Equal("310 MB", A._Text.text);
        Assert.Equal(new Vector2(0, 0), B.pos);
        Assert.Empty(Audio.sfx.played);
        Play("click Success");
        Assert.Equal("Crash", Engine.scene);
    }

    [Fact]
    public void Crash_PlaysWin1ThenLoadsMenuAfterTenSeconds()
    {
        Host.Begin();
        SceneManager.LoadSceneAsync("Crash");
        Play("wait 9.9");
        Assert.Equal(("Crash", "WIN1"), (Engine.scene, Music));
        Play("wait 0.2");
        Assert.Equal("start", Engine.scene);
    }

    [Fact]
    public void AudioKeys_PlayStopAndResetNamedClipsAndIgnoreEmptyNames()
    {
        Host.Begin();
        Play("Q", "W");
        Assert.Equal("firstboss2", Music);
        Assert.Equal(new[] { "Explosion1" }, Audio.sfx.played);
        Audio.bgm.volume = Audio.sfx.volume = 0.5f;
        Play("Z", "X", "C", "V");
        Assert.False(Audio.bgm.isPlaying || Audio.sfx.isPlaying);
        Assert.Equal((1f, 1f), (Audio.bgm.volume, Audio.sfx.volume));
        var keys = Engine.objects.Select(o => o.GetComponent<KeyboradControl>()).First(k => k != null);
        keys.me = keys.se = "";
        Play("Q", "W");
        Assert.False(Audio.bgm.isPlaying || Audio.sfx.isPlaying);
    }

    [Fact]
    public void AudioManager_LoopsMusicPlaysSoundsOnceAndLivesAcrossScenes()
    {
        Host.Begin();
        Audio.PlayBGM("Gaming1");
        Audio.PlaySFX("Laser");
        Audio.PlayBGM("none");
        Audio.PlaySFX("none");
        Assert.Equal("Gaming1", Audio.bgm.clip.name);
        Assert.True(Audio.bgm.loop && Audio.bgm.isPlaying);
        Assert.Equal(new[] { "Laser" }, Audio.sfx.played);
        Assert.False(Audio.sfx.loop);
        var kept = Audio;
        Play("click Play");
        Assert.Same(kept, Audio);
        Assert.Contains(kept.gameObject, Engine.objects);
    }

    [Fact]
    public void IsSameOrSubclassOf_TrueForOwnTypeBaseAndInterfaceOnly()
    {
        Component virus = new VirusA();
        Assert.True(virus.IsSameOrSubclassOf<VirusA>());
        Assert.True(virus.IsSameOrSubclassOf<IVirus>());
        Assert.True(new Tweened().IsSameOrSubclassOf<ITweenable>());
        Assert.False(virus.IsSameOrSubclassOf<GameManager>());
        Assert.False(((Component)null).IsSameOrSubclassOf<Component>());
    }
}
