using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bones2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' side of the host: a fresh world per test, the scenes, prefabs and art as Unity would
/// load them, and the taps and drags that Unity's event system would deliver.
/// </summary>
public static class TestHost
{
    /// <summary>
    /// The tests' StreamingAssets: one folder per test process, emptied at each Reset.
    /// </summary>
    private static readonly string s_art = Path.Combine(Path.GetTempPath(), "GameTestsArt-" + Environment.ProcessId);

    static TestHost()
    {
        // The folder goes with the test process.
        AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
        {
            if (Directory.Exists(s_art))
            {
                Directory.Delete(s_art, true);
            }
        };
    }

    /// <summary>
    /// A fresh world, as a new start of the app: the engine reset, the game's static singletons
    /// dropped and the test art folder emptied, so each test begins with nothing saved and nothing made.
    /// </summary>
    public static void Reset()
    {
        Host.Reset();
        Host.echoLog = false;
        List<Type> types = new List<Type>(typeof(GameManager).Assembly.GetTypes()) { typeof(Singleton<GameManager>), typeof(Singleton<PopWindowMgr>) };
        foreach (Type type in types)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // A field holding its own class's instance is a singleton.
                if (!type.IsGenericTypeDefinition && !f.IsLiteral && !f.IsInitOnly && type.IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(null, null);
                }
            }
        }
        // A new run of the app counts map visits from zero.
        typeof(MapManager).GetField("Count", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        if (Directory.Exists(s_art))
        {
            Directory.Delete(s_art, true);
        }
        Host.streamingAssetsPath = s_art;
    }

    /// <summary>
    /// A PNG of that size at path under the test StreamingAssets (the header is all the stand-in reads).
    /// </summary>
    public static void Art(string path, int width, int height)
    {
        string file = Path.Combine(Host.streamingAssetsPath, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82,
            0, 0, (byte)(width >> 8), (byte)width, 0, 0, (byte)(height >> 8), (byte)height });
    }

    /// <summary>
    /// Sets a private serialized field, declared on the object's class or a base class.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new ArgumentException("no field " + field + " on " + target.GetType());
    }

    /// <summary>
    /// The colliders a tool reaches: the Collider2D children of container.
    /// </summary>
    public static void Targets(Component tool, Transform container)
    {
        Set(tool, "m_collidersContainer", container);
    }

    /// <summary>
    /// Builds the Loading and Map scenes when the game loads them.
    /// </summary>
    public static void WireLoadingAndMap()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == GameConfigs.LOADING_SCENE)
            {
                Host.Build(() =>
                {
                    Scenes.CameraAndCanvas();
                    new GameObject("Loading").AddComponent<LoadingManager>();
                });
            }
            else if (scene.name == GameConfigs.MAP_SCENE)
            {
                Map();
            }
        };
    }

    /// <summary>
    /// The map scene: the level buttons on their group, the arrow, the home button and the map's art.
    /// </summary>
    public static MapManager Map()
    {
        return Host.Build(() =>
        {
            Scenes.CameraAndCanvas();
            Transform canvas = Scenes.canvas;
            MapManager m = new GameObject("MapManager").AddComponent<MapManager>();
            m.homeBtn = Scenes.UI<Button>("home", canvas);
            m.moreGame = Scenes.UI<MoreGameButton>("moreGame", canvas);
            m.levelGroup = Host.NewUI("levels", canvas);
            for (int i = 0; i < 4; i++)
            {
                m.levelBtnBg.Add(Resources.Load<Sprite>("BHUG4007/Map/level_" + i));
            }
            for (int i = 1; i <= 7; i++)
            {
                Button b = Btn("level" + i, m.levelGroup.transform);
                Host.NewUI("number", b.transform);
                Host.NewUI("new", b.transform).SetActive(false);
                m.levelBtns.Add(b);
            }
            m.arrow = (RectTransform)Scenes.UI<Image>("arrow", canvas).transform;
            m.before = Resources.Load<Sprite>("BHUG4007/Map/arrow_before");
            m.after = Resources.Load<Sprite>("BHUG4007/Map/arrow_after");
            m.map = new GameObject("mapAnimation").AddComponent<Animator>();
            m.map.gameObject.SetActive(false);
            m.buildingGroup = new GameObject("buildings");
            m.castle = new GameObject("castle").transform;
            m.bg = NewRenderer("bg");
            m.bgMusic = Resources.Load<AudioClip>("BHUG4007/Sound/Map/bg");
            return m;
        });
    }

    /// <summary>
    /// A level scene: the camera, and the Canvas holding the level's controller with the parts every
    /// level has (top buttons, task board, dialog); build adds the level's own.
    /// </summary>
    public static T Level<T>(int tools, Action<T, Transform> build) where T : UIController
    {
        return Host.Build(() =>
        {
            Scenes.CameraAndCanvas();
            Transform c = Scenes.canvas;
            T level = c.gameObject.AddComponent<T>();
            level.m_toolsTotalCount = tools;
            level.UIEffect = Host.NewUI("UIEffect", c).transform;
            level.taskBoard = (RectTransform)Btn("taskBoard", c).transform;
            level.backMap = Btn("backMap", c);
            level.store = Btn("store", c);
            level.moreGame = Host.NewUI("moreGame", c);
            level.text = Scenes.UI<Text>("text", c);
            level.dialogBg = Host.NewUI("dialogBg", c).transform;
            build(level, c);
            return level;
        });
    }

    /// <summary>
    /// A level with a plate of five plain tools; its Start runs on the next frame.
    /// </summary>
    public static T PlainLevel<T>() where T : UIController
    {
        return Level<T>(5, (level, c) =>
        {
            level.toolsPlate = Scenes.UI<ToolsPlate>("plate", c);
            for (int i = 1; i <= 5; i++)
            {
                Scenes.UI<Image>("tool" + i, level.toolsPlate.transform).gameObject.AddComponent<BaseTool>();
            }
        });
    }

    /// <summary>
    /// Level 1 (free, MakeUp starts its own intro), run until its Start has hidden the buttons.
    /// </summary>
    public static MakeUp LevelOne()
    {
        MakeUp level = PlainLevel<MakeUp>();
        level.tooth = new GameObject("tooth");
        level.eyeBrow = new GameObject("eyeBrow");
        level.girl = new GameObject("girl").AddComponent<Animator>();
        level.girl.transform.SetParent(new GameObject("girlRoot").transform);
        level.girl.gameObject.SetActive(false);
        level.openAnim = Spine("open");
        level.drinkAnim = Spine("drink");
        level.drinkAnim.gameObject.SetActive(false);
        level.bg = NewRenderer("bg");
        Host.Step();
        return level;
    }

    /// <summary>
    /// The level's lock as the scene holds it: an image shown while locked and a button under it
    /// that asks for a reward video.
    /// </summary>
    public static LockIcon Lock(UIController level)
    {
        LockIcon icon = Scenes.UI<LockIcon>("lock", level.transform);
        icon.gameObject.AddComponent<Image>();
        icon.type = LockType.Levels;
        icon.id = level.GetType().Name;
        icon.controller = level;
        icon.lockImage = Host.NewUI("lockImage", icon.transform);
        Scenes.UI<Button>("unlock", icon.transform);
        return icon;
    }

    /// <summary>
    /// The player taps the level's lock and watches the reward video to its end, in the same step.
    /// </summary>
    public static void Unlock()
    {
        UnityEngine.Object.FindObjectOfType<LockIcon>().GetComponentInChildren<Button>().OnPointerClick(new PointerEventData(Vector2.zero));
        PluginManager.Instance.CompleteRewardAd();
        Host.Step();
    }

    /// <summary>
    /// Registers the pop-up prefab BHUG4007/PopWindows/name: the window's script with its full-screen
    /// bg, content and close button; wire adds the window's own parts under the content.
    /// </summary>
    public static void Prefab<T>(string name, Action<T, Transform> wire) where T : PopWindow
    {
        Host.RegisterPrefab("BHUG4007/PopWindows/" + name, () =>
        {
            T w = Scenes.UI<T>(name, null);
            w.rectTransform = (RectTransform)w.transform;
            w.m_FullScreenBg = Scenes.UI<Image>("bg", w.transform);
            w.m_WindowContent = (RectTransform)Host.NewUI("content", w.transform).transform;
            w.closeBtn = Btn("close", w.m_WindowContent);
            wire(w, w.m_WindowContent);
            return w.gameObject;
        });
    }

    /// <summary>
    /// The pop-ups that scenes open from their buttons: the confirm window (and its backgrounds' art),
    /// the store, the rate prompts and the task window.
    /// </summary>
    public static void Windows()
    {
        Prefab<BackWindow>("BackWindow", (w, c) =>
        {
            w.bg = Scenes.UI<SpriteRenderer>("bg", c);
            w.yes = Btn("yes", c);
            w.no = Btn("no", c);
        });
        foreach (string bg in new[] { "LeaveTheGame", "BackToHomePpage", "ReturnToMap", "ResetTheGame" })
        {
            Art("BHUG4007/PopBg/" + bg + ".png", 1, 1);
        }
        Prefab<StoreManager>("Store", (w, c) =>
        {
            w.bg = Scenes.UI<Image>("storeBg", c);
            w.fullPack = Btn("fullPack", c);
            w.levels = Btn("levels", c);
            w.decorations = Btn("decorations", c);
            w.restore = Btn("restore", c);
            w.noAds = Btn("noAds", c);
        });
        Action<RateUS, Transform> rate = (w, c) => { w.why = Btn("why", c); w.rateUs = Btn("rate", c); w.no = Btn("no", c); };
        Prefab("RateUs", rate);
        Prefab("RateUs2", rate);
        Prefab<TaskWindow>("TaskWindow", (w, c) =>
        {
            w.close = w.closeBtn;
            Image[] icons = Enumerable.Range(1, 5).Select(i => Scenes.UI<Image>("tool" + i, c)).ToArray();
            (w.tool1, w.tool2, w.tool3, w.tool4, w.tool5) = (icons[0], icons[1], icons[2], icons[3], icons[4]);
            GameObject[] done = Enumerable.Range(1, 5).Select(i => Host.NewUI("done" + i, c)).ToArray();
            (w.done1, w.done2, w.done3, w.done4, w.done5) = (done[0], done[1], done[2], done[3], done[4]);
        });
    }

    /// <summary>
    /// A component on an inactive object: no messages run, as for a script the test only calls.
    /// </summary>
    public static T Inactive<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A button with its image, as the scenes hold them.
    /// </summary>
    public static Button Btn(string name, Transform parent)
    {
        return Scenes.UI<Image>(name, parent).gameObject.AddComponent<Button>();
    }

    /// <summary>
    /// The object, made inactive.
    /// </summary>
    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A sprite renderer on an object of its own.
    /// </summary>
    public static SpriteRenderer NewRenderer(string name)
    {
        return new GameObject(name).AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// A blank 2 x 2 sprite.
    /// </summary>
    public static Sprite NewSprite()
    {
        return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
    }

    /// <summary>
    /// A Spine skeleton on an object of its own.
    /// </summary>
    public static SkeletonAnimation Spine(string name)
    {
        return new GameObject(name).AddComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// Wires each empty public field of an engine type with a part of its own under parent, named
    /// after the field, as the scene or prefab holds one; game scripts are wired by the builders.
    /// </summary>
    public static T Fill<T>(T script, Transform parent) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            object now = f.GetValue(script);
            if (t.Assembly != typeof(Component).Assembly || t.IsAbstract || f.IsDefined(typeof(HideInInspector)) || (now is UnityEngine.Object o ? o != null : now != null))
            {
                continue;
            }
            object part = t == typeof(Material) ? new Material(f.Name)
                : t == typeof(Sprite) ? Resources.Load<Sprite>(f.Name)
                : typeof(Texture).IsAssignableFrom(t) ? new Texture2D(4, 4)
                : t == typeof(GameObject) ? Host.NewUI(f.Name, parent)
                : typeof(Transform).IsAssignableFrom(t) ? Host.NewUI(f.Name, parent).transform
                : typeof(Component).IsAssignableFrom(t) ? Host.NewUI(f.Name, parent).AddComponent(t) : null;
            if (part != null)
            {
                f.SetValue(script, part);
            }
        }
        return script;
    }

    /// <summary>
    /// The level 4 and 5 girl: a Bones2D armature with its parts made by Fill.
    /// </summary>
    public static RoleMakeUpManager Role(Transform parent)
    {
        GameObject girl = Host.NewUI("girl", parent);
        girl.AddComponent<Armature>();
        girl.AddComponent<Animator>();
        return Fill(girl.AddComponent<RoleMakeUpManager>(), girl.transform);
    }

    /// <summary>
    /// A drag tool with its icon at a world point, reaching the colliders under targets.
    /// </summary>
    public static T Tool<T>(string name, Transform parent, Vector3 at, Transform targets) where T : CollisionTriggerTool
    {
        T tool = Scenes.UI<T>(name, parent);
        tool.gameObject.AddComponent<UGUIDrag>();
        Scenes.UI<Image>("icon", tool.transform);
        tool.transform.position = at;
        Targets(tool, targets);
        return tool;
    }

    /// <summary>
    /// A target area holding one collider at a world point.
    /// </summary>
    public static Transform Target(string name, Transform parent, Vector3 at)
    {
        Transform area = Host.NewUI(name + "Area", parent).transform;
        Scenes.UI<BoxCollider2D>(name, area).transform.position = at;
        return area;
    }

    /// <summary>
    /// The collider of a target area.
    /// </summary>
    public static BoxCollider2D Col(Transform area)
    {
        return area.GetComponentInChildren<BoxCollider2D>(true);
    }

    /// <summary>
    /// A tap on a button, as the event system delivers it (ignored when the button can't be clicked).
    /// </summary>
    public static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData(Camera.main.WorldToScreenPoint(button.transform.position)));
        Host.Step();
    }

    /// <summary>
    /// Drags an object with UI drag handlers from where it is to a world point, in steps.
    /// </summary>
    public static void Drag(Component target, Vector3 worldTo, int steps = 5)
    {
        Camera cam = Camera.main;
        Vector3 from = cam.WorldToScreenPoint(target.transform.position);
        Vector3 to = cam.WorldToScreenPoint(worldTo);
        PointerEventData data = new PointerEventData(from) { pressPosition = from };
        foreach (IBeginDragHandler h in target.GetComponents<IBeginDragHandler>())
        {
            h.OnBeginDrag(data);
        }
        for (int i = 1; i <= steps; i++)
        {
            Vector2 next = Vector3.Lerp(from, to, (float)i / steps);
            data.delta = next - data.position;
            data.position = next;
            foreach (IDragHandler h in target.GetComponents<IDragHandler>())
            {
                h.OnDrag(data);
            }
            Host.Step();
        }
        foreach (IEndDragHandler h in target.GetComponents<IEndDragHandler>())
        {
            h.OnEndDrag(data);
        }
        Host.Step();
    }

    /// <summary>
    /// A mouse stroke by d from world point a: down, moved held, up, two frames each.
    /// </summary>
    public static void Stroke(Vector3 a, Vector3 d)
    {
        Camera cam = Camera.main;
        Host.SetMouse(cam.WorldToScreenPoint(a), true);
        Host.Step(2);
        Host.SetMouse(cam.WorldToScreenPoint(a + d), true);
        Host.Step(2);
        Host.SetMouse(cam.WorldToScreenPoint(a + d), false);
        Host.Step(2);
    }

    /// <summary>
    /// Whether that scene is the active one.
    /// </summary>
    public static bool At(string scene)
    {
        return SceneManager.GetActiveScene().name == scene;
    }

    /// <summary>
    /// The open pop-up window of that name.
    /// </summary>
    public static T Window<T>(string name) where T : PopWindow
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// The background music's source (AudioManager's "BgMusic" child).
    /// </summary>
    public static AudioSource BgMusic()
    {
        return AudioManager.Instance.transform.Find("BgMusic").GetComponent<AudioSource>();
    }

    /// <summary>
    /// The music tracks playing now, by clip name.
    /// </summary>
    public static string Playing()
    {
        return string.Join(",", AudioManager.Instance.GetComponentsInChildren<AudioSource>()
            .Where(s => s.isPlaying && s.clip.name.StartsWith("music")).Select(s => s.clip.name).Distinct());
    }

    /// <summary>
    /// The hue a renderer's material is tinted to.
    /// </summary>
    public static float Hue(Renderer r)
    {
        return r.material.GetFloat("_Hue");
    }

    /// <summary>
    /// Whether the game asked for that art (absent, so the miss is logged).
    /// </summary>
    public static bool Asked(string file)
    {
        return Host.log.Exists(l => l.EndsWith("/" + file));
    }
}
