/*
 * Does the engine's part for the game: builds the objects of the scenes "start", "Intro", "Game" and
 * "Crash" as the engine's scene files would, runs frames with a fixed step and plays typed commands,
 * one a line: a key name, "click NAME" or "wait SECONDS". After each it prints what the screen shows.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Host
{
    public const float Step = 0.02f;
    static readonly string[] Clips = { "firstboss1", "firstboss2", "Gaming1", "WIN1", "11", "Atransport1", "AFinTransport1", "Count1", "Explosion1", "Count2", "Laser" };
    static readonly string[] Named = { "Merge", "panel", "crash", "clean", "Loadingbar", "BlastWarning", "Blast", "LaserWarning", "Laser" };
    static GameObject root;

    public static void Main()
    {
        Begin();
        Show();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (Run(line))
                Show();
        }
    }

    // Creates the one AudioManager, registers a builder for each scene and loads "start".
    public static void Begin()
    {
        Engine.Clear();
        root = new GameObject("AudioManager");
        root.SetActive(false);
        var audio = root.AddComponent<AudioManager>();
        audio.bgm = root.AddComponent<AudioSource>();
        audio.sfx = root.AddComponent<AudioSource>();
        audio.clips = Clips.Select(n => new AudioClip { name = n }).ToArray();
        root.SetActive(true);
        Engine.scenes["start"] = () => Build(Menu);
        Engine.scenes["Intro"] = () => Build(() => Add<Button>("menu").onClick.AddListener(Add<Intro>("Intro").Gotomenu));
        Engine.scenes["Game"] = () => Build(Game);
        Engine.scenes["Crash"] = () => Build(() => Add<Crash>("Crash"));
        SceneManager.LoadSceneAsync("start");
        Engine.Frame(Step);
    }

    // Plays one typed command; false when it was unknown and skipped.
    public static bool Run(string line)
    {
        var p = line.Split(' ', 2, StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0)
            return false;
        var button = p[0] == "click" && p.Length == 2
            ? Engine.objects.Where(o => o.name == p[1] && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null)
            : null;
        if (button != null)
        {
            button.onClick.Invoke();
            Engine.Frame(Step);
        }
        else if (p[0] == "wait" && p.Length == 2 && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++)
                Engine.Frame(Step);
        }
        else if (p.Length == 1 && Enum.TryParse(p[0], true, out KeyCode key) && Enum.IsDefined(key))
        {
            Engine.down.Add(key);
            Engine.Frame(Step);
            Engine.up.Add(key);
            Engine.Frame(Step);
        }
        else
        {
            Console.WriteLine("unknown command (or no such button shown): " + line);
            return false;
        }
        return true;
    }

    public static void Show()
    {
        var shown = Engine.objects.Where(o => o.activeInHierarchy).ToList();
        Console.WriteLine("== scene " + Engine.scene);
        foreach (var o in shown)
        {
            string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMesh>()?.text;
            if (text != null)
                Console.WriteLine(o.name + ": " + text);
        }
        if (Engine.scene == "Game")
        {
            var t = TerrainScript.inst;
            for (int y = t.sd.h - 1; y >= 0; y--)
            {
                var row = "";
                for (int x = 0; x < t.sd.w; x++)
                    row += shown.Any(o => o.name == "VirusA" && Covers(o, x, y)) ? 'A'
                        : shown.Any(o => o.name == "VirusB" && Covers(o, x, y)) ? 'B'
                        : shown.Any(o => (o.name.StartsWith("Blast") || o.name.StartsWith("Laser")) && Covers(o, x, y)) ? '*'
                        : t.rd.FloorObj[x, y].GetComponent<Renderer>().material.mainTexture.name == "file" ? '#' : '.';
                Console.WriteLine(row);
            }
        }
        Console.WriteLine("shown: " + string.Join(" ", shown.Select(o => o.name).Where(Named.Contains)));
        var audio = AudioManager.inst;
        Console.WriteLine("music: " + (audio.bgm.isPlaying ? audio.bgm.clip.name : "-") + "; sounds: " + string.Join(" ", audio.sfx.played));
        audio.sfx.played.Clear();
    }

    // Whether o stands on cell (x, y) of the 1-wide tiles: a blast covers 2 x 2 cells, a laser its column.
    static bool Covers(GameObject o, int x, int y)
    {
        var p = o.transform.position;
        int size = o.name.StartsWith("Blast") ? 2 : 1;
        return x >= p.x && x < p.x + size && (o.name.StartsWith("Laser") || y >= p.y && y < p.y + size);
    }

    static void Build(Action fill)
    {
        root = new GameObject("scene");
        root.SetActive(false);
        fill();
        root.SetActive(true);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = (parent ?? root).transform;
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static void Menu()
    {
        var menu = Add<MenuController>("Menu");
        menu.Play = Add<Button>("Play");
        menu.intro = Add<Button>("intro");
        var keys = Add<KeyboradControl>("AudioKeys");
        keys.me = "firstboss2";
        keys.se = "Explosion1";
    }

    static void Game()
    {
        var terrain = Add<TerrainScript>("Terrain");
        terrain.sd.w = 10;
        terrain.sd.h = 4;
        terrain.rd.w = terrain.rd.h = 1;
        terrain.objParent = Obj("Board");
        terrain.objPre = Obj("Tile");
        terrain.objPre.AddComponent<Renderer>();
        typeof(TerrainScript).GetField("texFloor", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(terrain, new[] { new Texture { name = "floor" }, new Texture { name = "file" } });
        terrain.objPreDef_SQ = Obj("Blast");
        terrain.objPreDef_SQ_H = Obj("BlastWarning");
        terrain.objPreDef_VL = Obj("Laser");
        terrain.objPreDef_VL_H = Obj("LaserWarning");

        var game = Add<GameManager>("GameManager");
        game.Score = Add<Text>("Score");
        var a = game._Avirus = Add<VirusA>("VirusA");
        a._Text = Add<TextMesh>("size", a.gameObject);
        a.Loadingbar = Obj("Loadingbar", a.gameObject, false);
        a._ani = a.gameObject.AddComponent<Animator>();
        a._ani.events["IsHit"] = a.DisableObj;
        game._Bvirus = Add<VirusB>("VirusB");
        game._Bvirus._ani = game._Bvirus.gameObject.AddComponent<Animator>();
        game.Merge = Obj("Merge", null, false);
        game.panel = Obj("panel", null, false);
        game.crash = Obj("crash", null, false);
        game.clean = Obj("clean", null, false);
        game.Success = Add<Button>("Success", game.crash);
        game.Fail = Add<Button>("Fail", game.clean);
        game.Success.onClick.AddListener(game.Goblue);
    }
}
