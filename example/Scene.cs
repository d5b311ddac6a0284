/*
 * Build starts a new Host scene and lays out the AR camera, managers, GUI, user-defined target
 * mode, image targets and sample objects, then activates the roots it collected in m_Roots. Make
 * and Add do all the building: Make gives each parentless object an inactive start and records the
 * ones to activate, and Add writes the listed serialized fields through Host.Set. References
 * between components are passed as those field values, so an object must exist before it is named;
 * Host.Find lookups such as App and UDTMenu rely on the names being unique. Because m_Roots is
 * cleared first, Build can run again without activating objects of an earlier scene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the app's scene as the Unity scene holds it, with blank placeholder art: objects are
/// made under inactive roots, their serialized fields set, then the roots are activated.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Parentless objects made with active true; those made with active false never enter it and
    /// stay inactive after Build.
    /// </summary>
    private static readonly List<GameObject> m_Roots = new List<GameObject>();

    public static void Build(string webServer)
    {
        // Clearing the list after the new scene starts means a second Build activates only its own
        // objects.
        Host.NewScene();
        m_Roots.Clear();

        GameObject arCamera = Make("ARCamera");
        // Twenty units up and turned 90 degrees about x, the camera looks straight down on the row
        // of targets laid along x.
        arCamera.transform.localPosition = new Vector3(0, 20, 0);
        arCamera.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        QCARBehaviour qcar = Add<QCARBehaviour>(arCamera);
        // Every FillScreenPlane below is told to fill this camera.
        Camera camera = arCamera.GetComponent<Camera>();
        Add<ComponentFactoryStarterBehaviour>(arCamera);

        Add<App>(Make("App"), "m_WebServer", webServer);
        // Found again by name, so this adds to the App object made on the line above.
        Add<NorvanorTrackingManager>(Host.Find("App"));
        GameObject analytics = Make("Analytics");
        Add<Analytics>(analytics, "m_TrackingId", "UA-00000000-1");
        Add<AnalyticsManager>(analytics);
        Add<FlashManager>(Make("Flash"));

        // The GUI: NGUI's camera with the normal-mode buttons, the video overlay, the link
        // button, the video background, the help screen and the download message.
        GameObject gui = Make("GUI");
        GameObject guiCamera = Make("GUICamera", gui);
        GameObject normalUI = Make("NormalUI", guiCamera);
        // Its target is set at the end of the user-defined target setup; until then a null target
        // makes the message go to the button itself.
        UIButtonMessage udtButton = Add<UIButtonMessage>(Make("UDTButton", normalUI), "functionName", "OnButtonClicked");
        // Help clicks send OnHelpClicked to the GUI root, where GUI_InteractionManager sits.
        UIButtonMessage helpButton = Add<UIButtonMessage>(Make("HelpButton", normalUI), "functionName", "OnHelpClicked", "target", gui);
        GameObject overlay = Make("DarkOverlay", gui, false);
        // Fully transparent, with its alpha tween from 0 to 0.8 disabled so it does not run until
        // played.
        Add<UISprite>(overlay).color = new Color(0, 0, 0, 0);
        Add<TweenAlpha>(overlay, "from", 0f, "to", 0.8f).enabled = false;
        Add<UIButtonMessage>(overlay);
        GameObject urlButton = Make("URLButton", gui, false);
        Add<UIButtonMessage>(urlButton);
        Add<UILabel>(Make("URLLabel", urlButton));
        GameObject videoBackground = Make("VideoBackground", gui, false);
        Add<UISprite>(videoBackground).color = new Color(0, 0, 0, 0);
        // This tween keeps the default alpha run from 0 to 1.
        Add<TweenAlpha>(videoBackground).enabled = false;
        GameObject instructions = Make("Instructions", gui, false);
        Add<UserDefinedTargetMenu>(Make("UDTMenu", gui));
        GameObject message = BuildMessage(gui);
        // The UICamera and ShowInstructionsScreen are added inside the argument list, so they
        // exist before GUI_InteractionManager is added.
        Add<GUI_InteractionManager>(gui,
            "m_DarkVideoOverlay", overlay.GetComponent<UISprite>(),
            "m_URLButton", urlButton,
            "m_VideoBackground", videoBackground,
            "m_DefaultGUICam", Add<UICamera>(guiCamera),
            "m_ShowInsctructions", Add<ShowInstructionsScreen>(instructions),
            "m_DownloadMessage", message.GetComponent<Message_UI>(),
            "m_QCAR", qcar);

        // User-defined targets: the builder waits inactive until the mode is entered.
        GameObject builder = Make("UDTBuilder", null, false);
        Add<UserDefinedTargetBuildingBehaviour>(builder);
        GameObject udtManager = Make("UDTManager");
        // UDTMenu is looked up by name, so it must be made first, as it is above.
        Add<UserDefinedTargetManager>(udtManager,
            "m_UserDefinedTargetBuilder", builder,
            "m_UserDefinedTargetMenu", Host.Find("UDTMenu").GetComponent<UserDefinedTargetMenu>(),
            "m_UserDefinedEventHandler", Add<UDTEventHandlerSwitchModes>(builder),
            "m_NormalModeUI", normalUI);
        // Set directly because target is a public field, now that the manager exists.
        udtButton.target = udtManager;

        BuildTargets(camera);
        BuildSamples();

        // Roots activate in the order they were made.
        foreach (GameObject root in m_Roots)
        {
            root.SetActive(true);
        }
    }

    private static GameObject BuildMessage(GameObject gui)
    {
        // The message box starts inactive under the GUI; the font sits on its own active GUI
        // child.
        GameObject message = Make("Message", gui, false);
        Add<UIPanel>(message);
        UIFont font = Add<UIFont>(Make("Font", gui));
        UILabel text = Add<UILabel>(Make("MessageText", message));
        text.font = font;
        // Sizes are set by scale: text 20 by 20, box 300 by 100, text strip 280 by 40.
        text.transform.localScale = new Vector3(20, 20, 1);
        GameObject background = Make("MessageBackground", message);
        background.transform.localScale = new Vector3(300, 100, 1);
        GameObject textBackground = Make("TextBackground", message);
        textBackground.transform.localScale = new Vector3(280, 40, 1);
        // OK sends OkClicked to the message object, where Message_UI sits.
        Add<UIButtonMessage>(Make("OK", message), "target", message, "functionName", "OkClicked");
        Add<Message_UI>(message,
            "m_Text", text,
            "m_Background", Add<UISprite>(background),
            "m_TextBg", textBackground.transform,
            "m_ProgressBar", Add<UISlider>(Make("ProgressBar", message)),
            "m_MinHorizontalStretch", Add<UIStretch>(background),
            "m_ProgressHorizontalStretch", Add<UIStretch>(Make("ProgressStretch", message)));
        return message;
    }

    private static void BuildTargets(Camera camera)
    {
        // A 3D scene on a marker.
        GameObject sceneTarget = Target("SceneTarget", -20);
        GameObject scene = Make("Scene", sceneTarget);
        scene.transform.localRotation = Quaternion.Euler(new Vector3(0, 30, 0));
        Add<Animation>(scene);
        Add<AudioSource>(scene).clip = new AudioClip { name = "SceneMusic" };
        // A second, clipless source that starts disabled, so playOnAwake does not start it when
        // the scene activates.
        Add<AudioSource>(scene).enabled = false;
        Add<MouseRotateAndTilt>(Make("Model", scene));
        Add<AlmeviaTrackableEventHandler>(sceneTarget, "m_Scene", scene, "m_ShadowDistance", 25f);

        // A video downloaded from the web server, with its link.
        GameObject videoTarget = Target("VideoTarget", -10);
        GameObject movie = Make("Movie", videoTarget);
        // The plane's mesh, renderer and FillScreenPlane go on before the movie texture.
        Plane(movie, camera);
        AudioMobileMovieTexture movieTexture = Add<AudioMobileMovieTexture>(movie);
        AudioSource movieAudio = Add<AudioSource>(movie);
        // Kept from starting on activation; AudioMobileMovieTexture.Play starts it with the movie.
        movieAudio.playOnAwake = false;
        Add<UrlInfo>(movie, "m_URL", "www.example.com", "m_Text", "Visit the website");
        // Sits on the target itself, where TrackableEventHandlerForVideo looks for it with
        // GetComponent.
        Add<DownloadVideoAndPlay>(videoTarget, "m_MobMovTex", movieTexture, "m_MovieName", "intro");
        // The version string is handed to DownloadVideoAndPlay each time the marker is found.
        Add<TrackableEventHandlerForVideo>(videoTarget, "m_MovieObject", movie, "m_MovieVersion", "2");

        // Audio that turns into a full-screen video, shown as the target's scene.
        GameObject audioVideoTarget = Target("AudioVideoTarget", 0);
        GameObject audioVideoScene = Make("AudioVideoScene", audioVideoTarget);
        GameObject audio = Make("Audio", audioVideoScene);
        Add<AudioSource>(audio).clip = new AudioClip { name = "Narration" };
        GameObject video = Make("Video", audioVideoScene);
        // Full screen after 1 second here, against 2 seconds for the other full-screen target.
        Add<AutoFullScreen>(video, "m_Delay", 1f, "m_FillScreenPlane", Plane(video, camera),
            "m_TrackableBehaviour", audioVideoTarget.GetComponent<TrackableBehaviour>());
        Add<AlmeviaTrackableEventHandler>(audioVideoTarget, "m_Scene", audioVideoScene);
        // The audio object plays for 3 seconds before the switch to the video object.
        Add<AudioToVideo>(audioVideoTarget, "m_Audio", audio.GetComponent<AudioSource>(), "m_AudioGO", audio,
            "m_VideoGO", video, "m_AudioTime", 3f);

        // A video that fills the screen a while after its marker is found.
        GameObject fullScreenTarget = Target("FullScreenTarget", 10);
        GameObject fullScreenVideo = Make("FullScreenVideo", fullScreenTarget);
        Add<AutoFullScreen>(fullScreenVideo, "m_Delay", 2f, "m_FillScreenPlane", Plane(fullScreenVideo, camera),
            "m_TrackableBehaviour", fullScreenTarget.GetComponent<TrackableBehaviour>());

        // An asset bundle from the web server.
        Add<DownloadAssetBundleAndPlay>(Target("BundleTarget", 20));
    }

    private static void BuildSamples()
    {
        GameObject maskOut = Make("MaskOut");
        // One depth-mask material on the behaviour and two materials on the renderer.
        Add<MaskOutBehaviour>(maskOut).maskMaterial = new Material("DepthMask");
        Add<MeshRenderer>(maskOut).sharedMaterials = new[] { new Material("Front"), new Material("Back") };
        GameObject turnOff = Make("TurnOff");
        Add<MeshFilter>(turnOff);
        Add<MeshRenderer>(turnOff);
        Add<TurnOffBehaviour>(turnOff);
        GameObject word = Make("Word");
        Make("Text", word);
        Add<MeshRenderer>(word);
        Add<TurnOffWordBehaviour>(word);

        Add<DoubleTap>(Make("Tap"));
        GameObject touch = Make("Touch");
        Add<TouchDelta>(touch);
        Add<Pinch>(touch);
        Add<TwoFingerSwipe>(touch);
        GameObject webcam = Make("Webcam");
        Add<MeshRenderer>(webcam).sharedMaterial = new Material("WebcamMaterial");
        Add<CamXface>(webcam, "m_UseFrontCam", true);
        // Three sizes in differing aspect ratios to pick the closest resolution from.
        Add<FindTexWithClosestResolution>(Make("Textures"), "m_TexList", new[]
        {
            new Texture2D(1024, 768) { name = "tex_1024x768" },
            new Texture2D(640, 960) { name = "tex_640x960" },
            new Texture2D(2048, 1536) { name = "tex_2048x1536" }
        });
        Add<DownloadToStreamingAssets>(Make("StreamingAssets"));
        GameObject moveSample = Make("MoveSample");
        Add<MoveSample>(moveSample);
        Add<Name_Coord>(Make("Coord", moveSample));
        Add<RotateSample>(Make("RotateSample"));
        Add<SampleInfo>(Make("SampleInfo"));
    }

    private static GameObject Target(string name, float x)
    {
        // A target is an active root, so Build activates it with the others.
        GameObject target = Make(name);
        target.transform.localPosition = new Vector3(x, 0, 0);
        Add<ImageTargetBehaviour>(target);
        return target;
    }

    /// <summary>
    /// A blank plane mesh, ten units square like Unity's, that can fill the camera.
    /// </summary>
    private static FillScreenPlane Plane(GameObject go, Camera camera)
    {
        // Extents of (5, 0, 5) make a flat 10 by 10 plane in the x-z plane.
        Add<MeshFilter>(go).mesh = new Mesh { bounds = new Bounds { extents = new Vector3(5, 0, 5) } };
        Add<MeshRenderer>(go);
        return Add<FillScreenPlane>(go, "m_CameraToFill", camera);
    }

    private static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Every parentless object starts inactive; active only decides whether Build turns it on
        // later.
        if (parent == null)
        {
            go.SetActive(false);
            if (active)
            {
                m_Roots.Add(go);
            }
            return go;
        }
        // Parent first, so the zeroed position and rotation are relative to the parent.
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        // A child keeps its own flag, but stays inactive in the hierarchy until its root is
        // activated.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields, given as name and value pairs.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        // Fields come in name and value pairs, e.g. "m_URL", url, "m_Text", text gives two
        // Host.Set calls; an odd count runs past the array and throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }
}
