// Stands in for the game's Unity scenes and assets, which are not part of these sources: builds each
// scene that the scripts load, by its name, and sets private [SerializeField] fields by reflection,
// as Unity's loader does.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each asset gets an id, a category, a success text and a fail text, plus likesModifier and
    /// followersModifier values that default to 1. Bird passes 1.2 for likes, and Ghost passes 2
    /// for both.
    /// </summary>
    static readonly ScriptableItem Cat = ItemAsset(1, Category.CATS, "A purrfect cat, the internet loves it!", "Half a cat. The internet wants the whole cat.");
    static readonly ScriptableItem Dog = ItemAsset(2, Category.DOGS, "Who's a good boy? This dog is!", "A blurry bit of dog.");
    static readonly ScriptableItem Bird = ItemAsset(3, Category.BIRDS, "Caught the bird before it flew off!", "Just a wing and some sky.", 1.2f);
    static readonly ScriptableItem Ghost = ItemAsset(4, Category.SUPERNATURAL, "A real ghost on camera! Is this real?!", "Something spooky... or a smudge?", 2f, 2f);
    static readonly ScriptableItem CarLeft = ItemAsset(5, Category.AUTOMOTIVE, "Nice ride!", "Just a bumper.");
    static readonly ScriptableItem CarRight = ItemAsset(6, Category.AUTOMOTIVE, "Clean car spotted!", "A car went by. Mostly.");
    /// <summary>
    /// Nothing and Multiple share NOTHING_MULTIPLE. They reach PhotoManager only through its
    /// nothingItems and multipleItems lists, never as objects in the street.
    /// </summary>
    static readonly ScriptableItem Nothing = ItemAsset(100, Category.NOTHING_MULTIPLE, "Minimalism.", "A photo of... nothing?");
    static readonly ScriptableItem Multiple = ItemAsset(101, Category.NOTHING_MULTIPLE, "So much going on!", "Too much going on, what is this about?");

    /// <summary>
    /// Trends exist only for CATS, DOGS, SUPERNATURAL and AUTOMOTIVE, so the Bird's BIRDS category
    /// matches none of them.
    /// </summary>
    static readonly ScriptableTrend[] Trends =
    {
        With(new ScriptableTrend(), "trendCategory", Category.CATS, "taskName", "#CatsOfTheStreet", "taskDescription", "Post a cat!"),
        With(new ScriptableTrend(), "trendCategory", Category.DOGS, "taskName", "#GoodBoy", "taskDescription", "Dogs are all the rage."),
        With(new ScriptableTrend(), "trendCategory", Category.SUPERNATURAL, "taskName", "#Spooky", "taskDescription", "Catch a ghost on camera."),
        With(new ScriptableTrend(), "trendCategory", Category.AUTOMOTIVE, "taskName", "#CarSpotting", "taskDescription", "Snap a passing car."),
    };

    static ScriptableItem ItemAsset(int id, Category category, string success, string fail, float likes = 1f, float followers = 1f) =>
        With(new ScriptableItem(), "id", id, "category", category, "successDescription", success, "failDescription", fail,
            "likesModifier", likes, "followersModifier", followers);

    /// <summary>Sets fields by name, in pairs of name and value.</summary>
    public static T With<T>(T target, params object[] fields)
    {
        // Arguments come in pairs, a name and then a value. The name is looked up on the runtime
        // type, where private fields declared in a base class are not found. A name that matches
        // no field makes GetField return null, and SetValue then throws.
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fields[i + 1]);
        return target;
    }

    /// <summary>The root objects of the scene. The world is a 2D street seen by a camera of orthographic size 10.</summary>
    public static IEnumerable<GameObject> Build(string scene)
    {
        // Only top-level objects go into this list. Host.Load reaches their children through the
        // transform hierarchy.
        var roots = new List<GameObject>();

        GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            if (parent == null) roots.Add(go);
            else go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component, new() =>
            Make(name, parent, x, y).AddComponent<T>();

        TextMeshProUGUI Text(string name, Transform parent, string text = "") => With(Add<TextMeshProUGUI>(name, parent), "text", text);

        GameObject Hidden(GameObject go)
        {
            // The object is deactivated before Host.Load refreshes the roots, so its components
            // get no Awake or OnEnable until something activates it.
            go.SetActive(false);
            return go;
        }

        // An item with its four corners, 2 units apart, that the photo frame is tested against.
        GameObject Photographable(string name, ScriptableItem asset, float x, float y)
        {
            // The corners sit at local (-1,-1) to (1,1), so the Cat at (-12, 6.5) spans x -13 to
            // -11 and y 5.5 to 7.5.
            var go = Make(name, null, x, y);
            var corners = new List<ItemBoundary>();
            foreach (var (dx, dy) in new[] { (-1, -1), (1, -1), (-1, 1), (1, 1) })
                corners.Add(Add<ItemBoundary>(name + " corner", go.transform, dx, dy));
            With(go.AddComponent<Item>(), "scriptableItem", asset, "boundaries", corners);
            return go;
        }

        // A car prefab, kept out of the scene, and its spawner on the road.
        void Lane<TMover>(string name, ScriptableItem asset, float spawnX) where TMover : Component, new()
        {
            var car = Photographable(name, asset, 0, 0);
            // Once removed from roots, the car never gets a scene from Host.Load. It is therefore
            // not in the world, and its components get no Awake, Start or Update.
            roots.Remove(car);
            car.AddComponent<Rigidbody2D>();
            // m_Speed is set on whichever mover type the lane is given, so every type passed in
            // needs a float field with exactly that name.
            With(car.AddComponent<TMover>(), "m_Speed", 8f);
            // The spawn points sit at x 20 and x -20, y -7.5, just outside the ±17.78 units across
            // that the camera shows at 1920x1080.
            With(Add<AutoSpawner>(name + " spawner"), "Car", car, "spawnpoint", Make(name + " spawn point", null, spawnX, -7.5f).transform);
        }

        // An unknown scene name builds no objects, but Host.Load still lists it as loaded.
        switch (scene)
        {
            case "MainApp":
                var audio = Make("AudioManager");
                // Both sources are children of AudioManager. Only Music loops, so View keeps
                // listing it, while CameraSnap is stopped after being listed once.
                With(audio.AddComponent<AudioManager>(), "cameraSource", Add<AudioSource>("CameraSnap", audio.transform),
                    "bgMusicSource", With(Add<AudioSource>("Music", audio.transform), "loop", true));
                Add<MainSceneManager>("MainSceneManager");
                break;
            case "MainMenu":
                var menu = Make("MainMenu");
                Text("Title", menu.transform, "Type your name and play");
                With(menu.AddComponent<MainMenuManager>(), "typeNameButton", Add<TMP_InputField>("NameField", menu.transform),
                    "soundToggleBtnText", Text("SoundButton", menu.transform));
                break;
            case "Tutorial":
                var tutorial = Make("Tutorial");
                Text("Help", tutorial.transform, "Right click opens the phone, left click takes a photo, Esc pauses. Photograph what is trending!");
                tutorial.AddComponent<MainMenuManager>();
                tutorial.AddComponent<TestDebuger>();
                break;
            case "InGame":
                var camera = Add<Camera>("Main Camera");
                // Size 10 shows 20 units of height, from y -10 to 10, and at 16:9 it shows x from
                // -17.78 to 17.78. The street objects at y 6.5, 0 and -7.5 all fall inside this
                // view.
                camera.orthographicSize = 10f;
                camera.backgroundColor = new Color(0.4f, 0.6f, 0.8f);
                camera.transform.position = new Vector3(0, 0, -10);
                var pause = Hidden(Make("PauseMenu"));
                pause.AddComponent<Image>();
                pause.AddComponent<PauseMenu>();
                // PhoneFrame starts hidden, and Flash starts white at alpha 0, so neither appears
                // in the first view.
                var photos = With(Add<PhotoManager>("PhotoManager"), "phone", Hidden(Add<Image>("PhoneFrame").gameObject),
                    "whiteSprite", With(Add<Image>("Flash"), "color", new Color(1, 1, 1, 0)).gameObject, "PauseMenu", pause,
                    "nothingItems", new List<ScriptableItem> { Nothing }, "multipleItems", new List<ScriptableItem> { Multiple });
                // The item and trend assets are static and built once per run, and Host.Reset does
                // not rebuild them. Anything written to them during one game carries into the
                // next, even though ToList gives each load a new list.
                With(Add<TrendsManager>("TrendsManager"), "allTrends", Trends.ToList(), "photoManager", photos);
                // Three targets sit along the top at x -12, 0 and 12, with the Ghost lower down at
                // (-6, 0).
                Photographable("Cat", Cat, -12, 6.5f);
                Photographable("Dog", Dog, 0, 6.5f);
                Photographable("Bird", Bird, 12, 6.5f);
                Photographable("Ghost", Ghost, -6, 0);
                Lane<CarMovement>("Car driving left", CarLeft, 20);
                Lane<automovercar1>("Car driving right", CarRight, -20);
                break;
            case "UIScene":
                var ui = Make("UI");
                var phone = Make("Phone", ui.transform);
                phone.AddComponent<Image>();
                var panel = Hidden(Make("TrendPanel", ui.transform));
                panel.AddComponent<Image>();
                // Each name must match UIPhoto's field exactly as it is spelled there. The badges
                // and post texts are children of Phone, and the trend texts are children of the
                // hidden TrendPanel.
                With(ui.AddComponent<UIPhoto>(), "phoneObject", phone, "photo", Add<Image>("Photo", phone.transform),
                    "Likes", Text("Likes", phone.transform), "userName", Text("PostUser", phone.transform),
                    "description", Text("Description", phone.transform), "followerText", Text("FollowerGain", phone.transform),
                    "name", Text("PostName", phone.transform), "GoodPhoto", Add<Image>("GoodBadge", phone.transform),
                    "TrendPhoto", Add<Image>("TrendBadge", phone.transform), "BadPhoto", Add<Image>("BadBadge", phone.transform),
                    "pauseMenu", Hidden(Make("PauseMenuUI", ui.transform)),
                    "GlobalUsername", Text("UserName", ui.transform), "GlobaFollowers", Text("Followers", ui.transform),
                    "WholeObjectTrend", panel, "GlobalTrend", Text("Trend", panel.transform),
                    "GlobalTrendDescription", Text("TrendDescription", panel.transform), "GlobalTimeTrend", Text("TrendTime", panel.transform));
                break;
        }
        return roots;
    }
}
