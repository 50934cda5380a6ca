/*
 * Builds the whole scene inside one closure given to Host.Load. Reusable objects are made first
 * and registered as prefabs, some also under Resources paths that scripts load by name. The scene
 * objects follow: the AR rig, the canvas with one view per ViewState, the Main controller object,
 * the panels, the moon-phase view, the sky, the water and two further scripts. Wiring is done by
 * assigning public fields directly, so every reference a script reads is set before the closure
 * returns. Child, UI and Add make named children with the given components.
 */
using System;
using Common;
using HuaweiARUnitySDK;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

/// <summary>
/// Builds the app's scene in code, as the inspector would: named objects with the project's
/// components and their fields wired, the prefabs and Resources assets, and blank placeholders
/// for missing art.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Resources paths the two discovery models are registered under; the constellation path is
    /// also the default selected star's model.
    /// </summary>
    public const string ConstellationModel = "ARModel/Constellation/Orion";
    public const string PlanetModel = "ARModel/Planet/Mars";

    public static void Build()
    {
        Host.Load(() =>
        {
            // The label's own Text and RectTransform serve as its TextInfo and RectTransformPoint;
            // UsingModels later hands it out as StarNameUIInHuaweiAR.
            GameObject label = UI("StarNameUI", null, typeof(Text), typeof(SetUIPositionInHuaweiAR), typeof(Collider2D));
            SetUIPositionInHuaweiAR labelScript = label.GetComponent<SetUIPositionInHuaweiAR>();
            labelScript.TextInfo = label.GetComponent<Text>();
            labelScript.RectTransformPoint = (RectTransform)label.transform;
            Host.Prefab(label);
            GameObject star = Host.Prefab(new GameObject("StarInHuaweiAR"));
            // The toast is registered under "AlertText", the name DialogAlert.Show passes to
            // Resources.Load, and its Alert writes into its own Text.
            GameObject toast = UI("AlertText", null, typeof(Text), typeof(Alert));
            toast.GetComponent<Alert>().text = toast.GetComponent<Text>();
            Host.Resource("AlertText", Host.Prefab(toast));
            // SolarSystem is a bare object; the constellation and planet models come from
            // Constellation and Planet below.
            Host.Resource("ARModel/Planet/SolarSystem", Host.Prefab(new GameObject("SolarSystem")));
            Host.Resource(ConstellationModel, Host.Prefab(Constellation()));
            Host.Resource(PlanetModel, Host.Prefab(Planet()));

            // The grid child is the MeshObject that TrackedPlaneVisualizer shows or hides. The
            // prefab becomes HuaweiARCreatModel.planePrefabs.
            GameObject plane = new GameObject("TrackedPlane", typeof(TrackedPlaneVisualizer));
            plane.GetComponent<TrackedPlaneVisualizer>().MeshObject = Child("PlaneGrid", plane);
            Host.Prefab(plane);
            // One object carries the AR control, session and model creator. The control is given
            // the session, the camera object and its Camera.
            GameObject ar = new GameObject("HUAWEIAR", typeof(HuaweiARControl), typeof(HuaweiARSession), typeof(HuaweiARCreatModel));
            GameObject arCamera = Child("ARCamera", ar, typeof(Camera));
            // The AR camera starts inactive.
            arCamera.SetActive(false);
            HuaweiARControl control = ar.GetComponent<HuaweiARControl>();
            control.MyHuaweiARSession = ar.GetComponent<HuaweiARSession>();
            control.GameObjectARCamera = arCamera;
            control.CameraHuaweiAR = arCamera.GetComponent<Camera>();
            ar.GetComponent<HuaweiARCreatModel>().planePrefabs = plane;
            Host.Prefab(ar);

            GameObject canvas = UI("Canvas", null, typeof(Canvas));
            GameObject animatorUI = UI("AnimatorUI", canvas.transform);
            // Six views named from the enum, so index 2 is "ViewLookAt" and 5 is "ViewSet". Only
            // ViewMain starts active, matching what SetViewState(Main) would leave, since
            // ViewPanels is indexed by (int)ViewState.
            GameObject[] views = new GameObject[6];
            for (int i = 0; i < views.Length; i++)
            {
                views[i] = UI("View" + (MainActivity.ViewState)i, canvas.transform);
                views[i].SetActive(i == 0);
            }

            // MainActivity and UsingModels set their static Instance in Awake, and other scripts
            // reach the shared objects through them.
            GameObject main = new GameObject("Main", typeof(MainActivity), typeof(UsingModels), typeof(GetGPS),
                typeof(GetConstellationElementStarsInfo), typeof(GetConstellationInfo), typeof(GetSolarTermsInfo),
                typeof(CheckDeviceSupportHuaweiAR), typeof(MonitorAndroidBackButton), typeof(DisplayGeometry));
            MainActivity activity = main.GetComponent<MainActivity>();
            activity.ViewPanels = views;
            activity.AnimatorUI = (RectTransform)animatorUI.transform;
            activity.MyCanvas = canvas.GetComponent<Canvas>();
            // The default selection is the constellation model with StarType 1.
            activity.SelectBasicStar = new BasicStar { ARModelName = ConstellationModel, StarType = 1 };
            UsingModels models = main.GetComponent<UsingModels>();
            models.StarNameUIInHuaweiAR = label;
            models.StarInHuaweiAR = star;
            models.MoonPhaseModels = new[] { Child("MoonPhaseType0", main), Child("MoonPhaseType1", main) };
            // The second model is hidden, so the state matches SetMoonPhaseType(0).
            models.MoonPhaseModels[1].SetActive(false);
            // CheckDeviceSupportHuaweiAR is given the AR rig object.
            main.GetComponent<CheckDeviceSupportHuaweiAR>().GameObjectHUAWEIAR = ar;

            PanelLookAt lookAt = new GameObject("PanelLookAt", typeof(PanelLookAt)).GetComponent<PanelLookAt>();
            // The hints live under ViewLookAt. SetHintSate(1) leaves only Hint1 active and hides
            // Hint0 and Hint2.
            lookAt.Hints = new[] { UI("Hint0", views[2].transform), UI("Hint1", views[2].transform), UI("Hint2", views[2].transform) };
            lookAt.SetHintSate(1);
            activity.MyPanelLookAt = lookAt;
            Settings settings = new GameObject("Settings", typeof(Settings)).GetComponent<Settings>();
            // Both pages start active; only SetSettingUI hides all but one. Settings.Start sets
            // the VIP mark from the stored user type.
            settings.SettingPages = new[] { UI("SetPage0", views[5].transform), UI("SetPage1", views[5].transform) };
            settings.VIPMark = UI("VIPMark", views[5].transform);
            // CreateSearchUIContent has no fields, so only the object is made.
            new GameObject("Search", typeof(CreateSearchUIContent));

            // The free-experience hint starts hidden. It holds a text panel and an image panel,
            // each with its own description, buttons and AD filler object.
            FreeExperience free = new GameObject("FreeExperience", typeof(FreeExperience)).GetComponent<FreeExperience>();
            free.FreeExperienceHint = UI("FreeExperienceHint", canvas.transform);
            free.FreeExperienceHint.SetActive(false);
            Transform hint = free.FreeExperienceHint.transform;
            free.CommonTextTitle = Add<Text>("CommonTextTitle", hint);
            free.PanelTypeText = UI("PanelTypeText", hint);
            free.TypeTextButtonFree = UI("TypeTextButtonFree", free.PanelTypeText.transform);
            free.TypeTextButtonAD = Add<Button>("TypeTextButtonAD", free.PanelTypeText.transform);
            free.TypeTextDescript = Add<Text>("TypeTextDescript", free.PanelTypeText.transform);
            free.GameObjectFillingAD1 = UI("GameObjectFillingAD1", free.PanelTypeText.transform);
            free.PanelTypeImage = UI("PanelTypeImage", hint);
            free.TypeImageRawImage = Add<RawImage>("TypeImageRawImage", free.PanelTypeImage.transform);
            free.TypeImageTextDescript = Add<Text>("TypeImageTextDescript", free.PanelTypeImage.transform);
            free.TypeImageButtonPurchase = Add<Button>("TypeImageButtonPurchase", free.PanelTypeImage.transform);
            free.TypeImageButtonAD = Add<Button>("TypeImageButtonAD", free.PanelTypeImage.transform);
            free.GameObjectFillingAD2 = UI("GameObjectFillingAD2", free.PanelTypeImage.transform);

            // The direction alert starts hidden, with its never-show toggle inside it.
            AlertDirection direction = new GameObject("AlertDirection", typeof(AlertDirection)).GetComponent<AlertDirection>();
            direction.AlertDirectionUI = UI("AlertDirectionUI", canvas.transform);
            direction.AlertDirectionUI.SetActive(false);
            direction.ToggleNeverShow = Add<Toggle>("ToggleNeverShow", direction.AlertDirectionUI.transform);

            // The purchase panel sits under the canvas with its background mask hidden and one
            // object in each VIP array. MainActivity.ShowPanelPurchase reaches it through
            // MyIOSIAPController.
            IOSIAPController iap = new GameObject("IAP", typeof(IOSIAPController)).GetComponent<IOSIAPController>();
            iap.TransformIAPPanel = UI("PanelIAP", canvas.transform).transform;
            iap.textPrice = Add<Text>("TextPrice", iap.TransformIAPPanel);
            iap.LoadingMask = UI("LoadingMask", iap.TransformIAPPanel);
            iap.BackGroundMask = UI("BackGroundMask", iap.TransformIAPPanel);
            iap.BackGroundMask.SetActive(false);
            iap.VIPGameObject1 = new[] { UI("VIPGameObject1", iap.TransformIAPPanel) };
            iap.VIPGameObject2 = new[] { UI("VIPGameObject2", iap.TransformIAPPanel) };
            activity.MyIOSIAPController = iap;

            // TimeSetting sits on the same object as the moon-phase view.
            ARXZ.MoonPhase moon = new GameObject("MoonPhaseView", typeof(ARXZ.MoonPhase), typeof(TimeSetting)).GetComponent<ARXZ.MoonPhase>();
            moon.MyTimeSetting = moon.GetComponent<TimeSetting>();
            moon.SunTransform = Child("Sun", moon.gameObject).transform;
            moon.MoonTransform = Child("Moon", moon.gameObject).transform;
            moon.MoonMaskTransform = Child("MoonMask", moon.gameObject).transform;
            // The mask's From and To points sit one unit either side of it along x.
            moon.From = Child("From", moon.MoonMaskTransform.gameObject).transform;
            moon.From.localPosition = new Vector3(1, 0, 0);
            moon.To = Child("To", moon.MoonMaskTransform.gameObject).transform;
            moon.To.localPosition = new Vector3(-1, 0, 0);
            moon.MoonMaskTransform2 = Child("MoonMask2", moon.gameObject).transform;
            moon.MoonMaskTransform3 = Child("MoonMask3", moon.gameObject).transform;
            moon.CameraMoonPhase = Child("MoonPhaseCamera", moon.gameObject, typeof(Camera)).GetComponent<Camera>();
            // The moon-phase camera sits 10 units back along z from its parent.
            moon.CameraMoonPhase.transform.localPosition = new Vector3(0, 0, -10);
            // Nine text fields for the moon's data share one MoonPhaseInfo parent under the
            // canvas.
            Transform info = UI("MoonPhaseInfo", canvas.transform).transform;
            moon.TextMoonRiseSet = Add<Text>("TextMoonRiseSet", info);
            moon.TextMoonAzimuth = Add<Text>("TextMoonAzimuth", info);
            moon.TextMoonAltitude = Add<Text>("TextMoonAltitude", info);
            moon.TextMoonDistance = Add<Text>("TextMoonDistance", info);
            moon.TextMoonTime = Add<Text>("TextMoonTime", info);
            moon.TextMoonParallacticAngle = Add<Text>("TextMoonParallacticAngle", info);
            moon.TextMoonFraction = Add<Text>("TextMoonFraction", info);
            moon.TextMoonPhase = Add<Text>("TextMoonPhase", info);
            moon.TextMoonAngle = Add<Text>("TextMoonAngle", info);

            GameObject sky = new GameObject("Sky");
            new GameObject("MoonInMain", typeof(MoonPhaseInMain)).GetComponent<MoonPhaseInMain>().MoonTransform = Child("SkyMoon", sky).transform;
            MoonLookAtSun lookAtSun = new GameObject("MoonLookAtSun", typeof(MoonLookAtSun)).GetComponent<MoonLookAtSun>();
            // MoonLookAtSun reuses the moon-phase view's Sun transform rather than a sky object of
            // its own.
            lookAtSun.SunTarnsform = moon.SunTransform;
            lookAtSun.MoonTarnsform = Child("SkyMoonLit", sky).transform;
            lookAtSun.MoonMaskTarnsform = Child("SkyMoonMask", sky).transform;
            TheEclipticPoint ecliptic = Child("EclipticPoint", sky, typeof(TheEclipticPoint)).GetComponent<TheEclipticPoint>();
            ecliptic.ra = 90f;
            ecliptic.dec = 23.44f;
            // LineSetting keeps the TheType it starts with. ConstellationSetting is switched to
            // Constellation; each toggles its own child of Sky.
            Child("LineSetting", sky, typeof(SettingVisible)).GetComponent<SettingVisible>().GameObjectVisible = Child("Lines", sky);
            SettingVisible constellations = Child("ConstellationSetting", sky, typeof(SettingVisible)).GetComponent<SettingVisible>();
            constellations.TheType = SettingVisible.Type.Constellation;
            constellations.GameObjectVisible = Child("Constellations", sky);
            for (int i = 1; i <= 3; i++)
            {
                // Three background stars get local scales of 1, 2 and 3.
                Child("BackgroundStar" + i, sky, typeof(StarScaleFromCameraField)).transform.localScale = Vector3.one * i;
            }
            new GameObject("SolarSystemSpin", typeof(SolarSystemRotate)).GetComponent<SolarSystemRotate>().RotateSpeed = 30f;

            // The water gets a fresh shared material. SpecularLighting gets a light turned to
            // euler angles (50, -30, 0).
            GameObject water = new GameObject("Water", typeof(WaterBase), typeof(GerstnerDisplace), typeof(SpecularLighting));
            water.GetComponent<WaterBase>().sharedMaterial = new Material { name = "WaterMaterial" };
            Transform light = new GameObject("Light").transform;
            light.eulerAngles = new Vector3(50, -30, 0);
            water.GetComponent<SpecularLighting>().specularLight = light;

            // These two scripts are created with no fields wired.
            new GameObject("Tesss", typeof(Tesss));
            new GameObject("MyTest", typeof(MyTest));
        });
    }

    /// <summary>
    /// Orion carries ARDiscoveryUINames. Its Mesh child is given as m_MeshRenderer, and four named
    /// stars at fixed local offsets sit under Stars, which is TransformStarsParent.
    /// </summary>
    static GameObject Constellation()
    {
        GameObject model = new GameObject("Orion", typeof(ARDiscoveryUINames));
        GameObject mesh = Child("Mesh", model);
        GameObject stars = Child("Stars", mesh);
        Child("Betelgeuse", stars).transform.localPosition = new Vector3(-0.3f, 0.5f, 0f);
        Child("Bellatrix", stars).transform.localPosition = new Vector3(0.3f, 0.45f, 0.1f);
        Child("Mintaka", stars).transform.localPosition = new Vector3(0.1f, 0f, 0.2f);
        Child("Rigel", stars).transform.localPosition = new Vector3(0.35f, -0.5f, 0.4f);
        ARDiscoveryUINames discovery = model.GetComponent<ARDiscoveryUINames>();
        discovery.m_MeshRenderer = mesh;
        discovery.TransformStarsParent = stars.transform;
        return model;
    }

    static GameObject Planet()
    {
        // Mars carries ARDiscoveryPlanet; the globe under its Mesh child is GameObjectType1.
        GameObject model = new GameObject("Mars", typeof(ARDiscoveryPlanet));
        GameObject mesh = Child("Mesh", model);
        ARDiscoveryPlanet discovery = model.GetComponent<ARDiscoveryPlanet>();
        discovery.m_MeshRenderer = mesh;
        discovery.GameObjectType1 = Child("MarsGlobe", mesh);
        return model;
    }

    static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // worldPositionStays false keeps the child's local transform at identity under the parent,
        // so positions set afterwards are local.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject UI(string name, Transform parent, params Type[] components)
    {
        // RectTransform is put first in the component list, so the object is made with it. The
        // parent may be null, as for the canvas and prefabs, which stay at the root.
        Type[] types = new Type[components.Length + 1];
        types[0] = typeof(RectTransform);
        components.CopyTo(types, 1);
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        // Makes a UI child carrying T and returns that component, not the GameObject.
        return UI(name, parent, typeof(T)).GetComponent<T>();
    }
}
