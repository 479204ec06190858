/*
 * Builds, through Host.Build, the objects that the Launch and HomePage scenes would hold: a
 * camera, a root canvas, and the game's managers and UI components with their fields set.
 * WireSceneLoads hooks SceneManager.sceneLoaded so that a load of GameConfigs.HOME_SCENE builds
 * the home page objects, so it must be hooked before that scene loads. The canvas field is shared
 * state: CameraAndCanvas sets it, and the UI children made afterwards in the same build are
 * parented under it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the first scenes: the objects that Unity would load from the Launch and
/// HomePage scenes, with their fields and buttons wired as the scenes hold them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Replaced by each CameraAndCanvas call, so a build must call CameraAndCanvas before passing
    /// canvas as a parent.
    /// </summary>
    public static Transform canvas;

    /// <summary>
    /// Builds each scene that the game loads and that the host knows.
    /// </summary>
    public static void WireSceneLoads()
    {
        // Only the home scene is built on load; the Launch objects are built directly by Launch.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == GameConfigs.HOME_SCENE)
            {
                HomePage();
            }
        };
    }

    /// <summary>
    /// A camera and the root "Canvas" that every scene has.
    /// </summary>
    public static void CameraAndCanvas()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        canvas = Host.NewUI("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
    }

    public static T UI<T>(string name, Transform parent) where T : Component
    {
        return Host.NewUI(name, parent).AddComponent<T>();
    }

    public static void Launch()
    {
        Host.Build(() =>
        {
            CameraAndCanvas();
            LauchManager launch = new GameObject("LauchManager").AddComponent<LauchManager>();
            // The launch manager's anim is the transform of the "logo" Image under the canvas.
            launch.anim = UI<Image>("logo", canvas).transform;
            new GameObject("IapManager").AddComponent<IapManager>();
            new GameObject("MyGlobalManager").AddComponent<MyGlobalManager>();
            GlobalLoading loading = new GameObject("GlobalLoading").AddComponent<GlobalLoading>();
            // The mask is parented to the loading object, so it moves and is destroyed with it.
            loading.mask = new GameObject("mask").AddComponent<SpriteRenderer>();
            loading.mask.transform.SetParent(loading.transform);
            new GameObject("GameKey").AddComponent<GameKey>();
        });
    }

    public static HomePage HomePage()
    {
        return Host.Build(() =>
        {
            CameraAndCanvas();
            HomePage home = new GameObject("HomePage").AddComponent<HomePage>();
            home.logo = UI<Animator>("logo", canvas);
            home.play = UI<Animator>("play", canvas);
            // With zero scale and playBtn inactive beneath it, the play control is not visible
            // when the scene loads.
            home.play.transform.localScale = Vector3.zero;
            home.playBtn = UI<Button>("playBtn", home.play.transform);
            home.playBtn.gameObject.SetActive(false);
            home.logoBtn = UI<Button>("logoBtn", home.logo.transform);
            home.logoBtn.gameObject.SetActive(false);
            home.privacyBtn = UI<Button>("privacy", canvas);
            home.rateUs = UI<Button>("rateUs", canvas);
            home.store = UI<Button>("store", canvas);
            home.reset = UI<Button>("reset", canvas);
            home.moreGame = UI<MoreGameButton>("moreGame", canvas);
            // The manager sits on the HomePage object and is given the same playBtn instance.
            HomePageManager manager = home.gameObject.AddComponent<HomePageManager>();
            manager.playBtn = home.playBtn;
            manager.bgMusic = Resources.Load<AudioClip>("ELVOTEC4007/Sound/Home/bg");
            manager.bg = new GameObject("bg").AddComponent<SpriteRenderer>();
            manager.path = "ELVOTEC4007/Home/bg.png";
            return home;
        });
    }
}
