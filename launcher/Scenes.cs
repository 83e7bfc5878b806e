// The engine's part of loading a scene: each scene's root objects, as its scene file would hold them.
// A view's inspector fields are filled with new child objects named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// This holds every root built by any Load, across scenes. Entries that compare equal to null
    /// are pruned at the start of the next Load, and ActiveMenus skips them.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// MainScene fills this before it builds any view. Fill sizes every WeaponShow[] field from it,
    /// and carousel item i shows the weapon at index i.
    /// </summary>
    static List<WeaponData> weapons;

    // Sizes of the inspector arrays that a scene file would give; other arrays are left empty.
    static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
    {
        { "ShopView.ItemViews", 4 },
        { "WeaponLevelUpItemView.SliderObjs", 4 },
        { "WeaponShowView.Flash", 2 },
        { "WeaponShowView.FlashSprites", 1 },
        { "GameSceneUIView.BossWarningImages", 6 },
        { "WeaponShowView.ShellStartPoint", 2 },
        { "WeaponShowView.ShellTarget", 2 },
        { "WeaponShowView.BulletStartPoint", 2 },
        { "WeaponShowView.BulletTarget", 2 },
        { "LevelSelectView.Lines", 3 },
        { "NoviceGuidanceView.LevelUpImage", 4 },
        { "NoviceGuidanceView.LevelUpButton", 4 },
        { "NoviceGuidanceView.LevelUpPoint", 4 },
    };

    /// <summary>
    /// The search starts in the binaries' folder and checks it, then each parent in turn, and
    /// returns the first that holds the assets path. Past the file-system root, Parent is null and
    /// the method throws.
    /// </summary>
    public static string FindAssets()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string assets = Path.Combine(d.FullName, "001_VELVEREN", "Assets");
            if (Directory.Exists(assets))
            {
                return assets;
            }
        }
        throw new DirectoryNotFoundException("001_VELVEREN/Assets");
    }

    /// <summary>
    /// Index 0 builds the main scene; any other index builds the game scene. Every new root is
    /// added to roots before any of them is activated, so the list is complete when the first one
    /// wakes. The EventSystem comes first, so it is activated first.
    /// </summary>
    public static void Load(int index)
    {
        roots.RemoveAll(r => r == null);
        List<GameObject> scene = index == 0 ? MainScene() : GameScene();
        scene.Insert(0, Root("EventSystem", typeof(EventSystem)));
        foreach (GameObject root in scene)
        {
            roots.Add(root);
        }
        foreach (GameObject root in scene)
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// This is lazy: roots are walked only as the caller enumerates. It yields what
    /// GetComponentsInChildren returns under each live root, in the order the roots were added.
    /// </summary>
    public static IEnumerable<MenuBase> ActiveMenus()
    {
        foreach (GameObject root in roots)
        {
            if (root != null)
            {
                foreach (MenuBase menu in root.GetComponentsInChildren<MenuBase>())
                {
                    yield return menu;
                }
            }
        }
    }

    static List<GameObject> MainScene()
    {
        // The weapons are loaded before any menu is built, because Fill sizes every WeaponShow[]
        // field from weapons.Count.
        weapons = Weapons();
        GameObject ui = Root("UIManager");
        Child(ui, "Background", typeof(Image));
        Menu(ui, "MainMenu", typeof(MainMenu), typeof(MainMenuView));
        ShopView shop = (ShopView)Menu(ui, "ShopMenu", typeof(ShopMenu), typeof(ShopView));
        LevelSelectView levels = (LevelSelectView)Menu(ui, "LevelSelect", typeof(LevelSelect), typeof(LevelSelectView));
        Menu(ui, "TestToolMenu", typeof(TestToolMenu), typeof(TestToolView));
        Menu(ui, "UserInfoMenu", typeof(UserInfoMenu), typeof(UserInfoView));
        NoviceGuidanceView guide = (NoviceGuidanceView)Menu(ui, "NoviceGuidance", typeof(NoviceGuidance), typeof(Animator), typeof(NoviceGuidanceView));
        Menu(ui, "ResourceLoading", typeof(ResourceLoading), typeof(ResourceLoadingView));
        Menu(ui, "QuitConfirmMenu", typeof(QuitConfirmMenu), typeof(QuitConfirmView));
        // UIManager is added only after every menu exists as a child of this root.
        ui.AddComponent<UIManager>();

        // The shop's buttons and its paper are already child objects here; Fill made them when
        // ShopView was added.
        ImageButton(shop.BuyButton);
        shop.Paper.AddComponent<Image>();
        for (int i = 0; i < shop.ItemViews.Length; i++)
        {
            shop.ItemViews[i].transform.SetParent(shop.LevelUpItems.transform);
            // Buttons are named by index, "0" to "3" for the four item views, so each has its own
            // name.
            shop.ItemViews[i].BuyButton.name = i.ToString();
            ImageButton(shop.ItemViews[i].BuyButton);
        }
        // The carousel's spacing and each item's weapon, as the scene file sets them.
        WeaponShowCircleView circle = shop.WeaponShow.GetComponent<WeaponShowCircleView>();
        circle.LeftPoint.position = new Vector3(-300, 0, 0);
        for (int i = 0; i < circle.WeaponShows.Length; i++)
        {
            WeaponShow show = circle.WeaponShows[i];
            // Each show is moved under WeapponShowsGrip. Show i displays weapons[i], whose ID is
            // cast straight to WeaponType, so the JSON order is the carousel order. Shell and
            // bullet start hidden, and the shell gets a Rigidbody2D.
            show.transform.SetParent(circle.WeapponShowsGrip.transform);
            show.gameObject.AddComponent<Animator>();
            WeaponShowView view = show.GetComponent<WeaponShowView>();
            view.ShowWeaponType = (WeaponType)weapons[i].ID;
            view.Shell.AddComponent<Rigidbody2D>();
            view.Shell.SetActive(false);
            view.Bullet.SetActive(false);
        }
        // LevelItem's name ends in Item, so Add fills its fields before the prefab is hidden.
        Add(levels.ItemPrefab, new[] { typeof(LevelItem) });
        levels.ItemPrefab.SetActive(false);
        guide.StartGameText.AddComponent<Text>();

        // Load puts the EventSystem ahead of these two roots.
        return new List<GameObject> { ui, Root("GameManager", typeof(GameManager)) };
    }

    // A menu under the UI root, inactive until UIManager shows it; returns its view.
    static Component Menu(GameObject ui, string name, params Type[] components)
    {
        // The child is deactivated before any component is added. Add returns the last type given,
        // which is why every caller lists the view last: NoviceGuidance, Animator,
        // NoviceGuidanceView returns the NoviceGuidanceView.
        GameObject go = Child(ui, name);
        go.SetActive(false);
        Component view = Add(go, components);
        return view;
    }

    // A button whose ImageButtonView swaps its image while pressed.
    static void ImageButton(GameObject button)
    {
        // TargetImage gets the Image added to the same object.
        button.AddComponent<ImageButtonView>().TargetImage = button.AddComponent<Image>();
    }

    // The weapons in weaponData.json: the shop's carousel has one item for each.
    static List<WeaponData> Weapons()
    {
        // A missing or unreadable file throws here and stops scene 0 from being built.
        return JsonUtility.FromJson<AllWeaponData>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, GameDataManager.weaponDataPath))).Weapons;
    }

    // Scene 1: the camera, the loader, the level's managers (the level itself is not shipped) and the HUD last (its Awake reads Camera.main).
    static List<GameObject> GameScene()
    {
        GameObject rig = Root("CameraRig");
        // The MainCamera tag is what Camera.main looks for.
        Child(rig, "Main Camera", typeof(Camera)).tag = "MainCamera";
        GameObject loading = Root("LevelLoading", typeof(LevelLoading), typeof(LevelLoadingView));
        // SliderItem is a child that Fill made when LevelLoadingView was added; it gets its Slider
        // here.
        loading.GetComponent<LevelLoadingView>().SliderItem.gameObject.AddComponent<Slider>();
        EnemyManager enemies = Root("EnemyManager", typeof(EnemyManager)).GetComponent<EnemyManager>();
        // All three prefab fields share one empty array instance, so they are empty rather than
        // null.
        enemies.ZombiePrefabs = enemies.ZombieProductorPrefabs = enemies.SpeicalProductPrefabs = new GameObject[0];
        SurvivorMananger survivors = Root("SurvivorMananger", typeof(SurvivorMananger)).GetComponent<SurvivorMananger>();
        survivors.SurvivorPrefabs = new List<GameObject>();
        survivors.Survivors = new GameObject[0];
        PropManager props = Root("PropManager", typeof(PropManager)).GetComponent<PropManager>();
        props.Props = new GameObject[0];
        return new List<GameObject> { rig, loading, Root("GameSceneManager", typeof(GameSceneManager)), enemies.gameObject, survivors.gameObject,
            props.gameObject, Root("ThrowenObjManager", typeof(ThrowenObjManager)), Root("ScoreManager", typeof(AudioSource), typeof(ScoreManager)),
            Root("ParticlesManager", typeof(ParticlesManager)), GameUI() };
    }

    // GameUIManager and its view: the panels hold their items; UIRoot, BtnPause and BtnReload (found by name) are in GameUIRoot.
    static GameObject GameUI()
    {
        GameObject ui = Root("GameUIManager");
        GameSceneUIView v = ui.AddComponent<GameSceneUIView>();
        // This field is set before Fill runs, and Fill keeps non-null fields, so this filled child
        // is not replaced by a bare one.
        v.NoviceGuidanceMenuUIRoot = Child(ui, "NoviceGuidanceMenuUIRoot", typeof(NoviceGuidance), typeof(Animator), typeof(NoviceGuidanceView));
        v.NoviceGuidanceMenu = v.NoviceGuidanceMenuUIRoot.GetComponent<NoviceGuidance>();
        Fill(v);
        // The manager is added only after every field of the view has been filled.
        GameUIManager manager = ui.AddComponent<GameUIManager>();
        // Add returns the last type, ScrollCircle here and UITouchBar below, with a RectTransform
        // added to the same object first.
        manager.Joy = (ScrollCircle)Add(Child(ui, "Joy"), new[] { typeof(RectTransform), typeof(ScrollCircle) });
        manager.Bar = (UITouchBar)Add(Child(ui, "Bar"), new[] { typeof(RectTransform), typeof(UITouchBar) });
        for (int i = 0; i < 10; i++)
        {
            // Each GameWaveSliderItem is filled when it is added, so its Slider field is already a
            // child object that can take the Image.
            Child(v.GameWaveSliderGrip.gameObject, "Wave" + i, typeof(GameWaveSliderItem)).GetComponent<GameWaveSliderItem>().Slider.AddComponent<Image>();
        }
        v.WaveTips.AddComponent<Animator>();
        v.BossWarning.AddComponent<Animator>();
        v.HeadShoot.AddComponent<RectTransform>();
        v.HeadShoot.AddComponent<Animator>();
        // Fill made every field a direct child of the view's object, and these calls rebuild the
        // nesting. KillCount, SurvivorHP, HitRate and Reward get their children first and are then
        // moved whole under SettlementUIRoot.
        Under(v.GameUIRoot, Child(ui, "UIRoot"), Child(ui, "BtnPause"), Child(ui, "BtnReload"), v.WeaponNameText, v.BattleTextFront, v.BattleTextBack,
            v.TotalSurvivorText, v.CurrSurvivorText, v.GameWaveSliderGrip, v.WaveTextSliderText, v.HitDamageText, v.WaveTips, v.LevelTips);
        Under(v.PauseUIRoot, v.PauseTitle, v.PauseResume, v.PauseHome, v.PauseClose, v.PauseRetry);
        Under(v.KillCount, v.KillCountText, v.KillCountSet);
        Under(v.SurvivorHP, v.SurvivorHPText, v.SurvivorHPSet);
        Under(v.HitRate, v.HitRateText, v.HitRateSet);
        Under(v.Reward, v.RewardText);
        Under(v.SettlementUIRoot, v.SettlementTitle, v.SettlementNext, v.SettlementRetry, v.SettlementBack, v.SettlementSightWin, v.SettlementSightFailed,
            v.SettlementBG, v.settlementItem, v.KillCount, v.SurvivorHP, v.HitRate, v.Reward);
        Under(v.TipsUIRoot, v.TipsUIBG, v.TipsUITitle);
        Under(v.WaveTips, v.WaveTipsText);
        Under(v.LevelTips, v.LevelTipsText);
        Under(v.BossWarning, v.BossWarningImage);
        Under(v.ReplayUIRoot, v.ReplayLevelStatusText);
        // These four start hidden.
        foreach (GameObject hidden in new[] { v.WaveTips, v.BossWarning, v.HeadShoot, v.ReplayUIRoot })
        {
            hidden.SetActive(false);
        }
        return ui;
    }

    /// <summary>
    /// Each item must be a GameObject or a Component; a Component is moved by its GameObject. Any
    /// other object throws InvalidCastException, and a null item fails when its transform is read.
    /// </summary>
    static void Under(GameObject parent, params object[] items)
    {
        foreach (object item in items)
        {
            (item is Component c ? c.gameObject : (GameObject)item).transform.SetParent(parent.transform);
        }
    }

    // An inactive root (activated when the whole scene is built, as Unity wakes a loaded scene).
    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        Add(go, components);
        return go;
    }

    /// <summary>
    /// The child keeps its own active flag on, so its activity follows its parent's.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        Add(go, components);
        return go;
    }

    // Adds the components in order and returns the last one.
    static Component Add(GameObject go, Type[] components)
    {
        // This stays null when no types are given.
        Component c = null;
        foreach (Type type in components)
        {
            // The type is known only at run time, so AddComponent<T> is made generic by reflection
            // and invoked on go.
            c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
            // A type whose name ends in View or Item is filled right after it is added, before the
            // next type in the list. For ShopMenu then ShopView, only ShopView is filled.
            if (type.Name.EndsWith("View") || type.Name.EndsWith("Item"))
            {
                Fill(c);
            }
        }
        return c;
    }

    // The view's inspector fields: each empty GameObject or component field gets a new child named after it.
    static void Fill(Component view)
    {
        // Only public instance fields are filled.
        foreach (FieldInfo f in view.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // A field that is already set is kept. Arrays are the exception: they are rebuilt even
            // when an initialiser gave one.
            if (f.GetValue(view) != null && !(f.GetValue(view) is Array))
            {
                continue;
            }
            Type t = f.FieldType;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                // A List<> field gets a new empty list of its own type.
                f.SetValue(view, Activator.CreateInstance(t));
            }
            else if (t.IsArray && (IsSceneObject(t.GetElementType()) || t == typeof(Sprite[])))
            {
                int size;
                // The key is the view's type name plus the field name, and a missing key leaves
                // size at 0, giving an empty array. "ShopView.ItemViews" gives 4, so the children
                // are ItemViews0 to ItemViews3.
                arraySizes.TryGetValue(view.GetType().Name + "." + f.Name, out size);
                if (t == typeof(WeaponShow[]))
                {
                    // A WeaponShow[] field always gets one element per weapon, whatever the table
                    // says.
                    size = weapons.Count;
                }
                Array items = Array.CreateInstance(t.GetElementType(), size);
                for (int i = 0; i < size; i++)
                {
                    items.SetValue(Make(view.gameObject, f.Name + i, t.GetElementType()), i);
                }
                f.SetValue(view, items);
            }
            else if (IsSceneObject(t))
            {
                // Any other GameObject or component field gets one child named after the field.
                // Fields of other types, such as strings and numbers, are left as they are.
                f.SetValue(view, Make(view.gameObject, f.Name, t));
            }
        }
    }

    static bool IsSceneObject(Type t)
    {
        // This covers Transform, UI components and scripts alike.
        return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
    }

    static object Make(GameObject parent, string name, Type t)
    {
        // Sprites are not scene objects, so they are looked up in Resources by the field name,
        // such as "FlashSprites0".
        if (t == typeof(Sprite))
        {
            return Resources.Load<Sprite>(name);
        }
        if (t == typeof(GameObject))
        {
            return Child(parent, name);
        }
        if (t == typeof(Transform))
        {
            return Child(parent, name).transform;
        }
        List<Type> components = new List<Type>();
        // For a component type T, a type named TView in T's assembly is added ahead of T if it
        // derives from MenuViewBase. Add then fills it and returns T. The lookup uses the bare
        // type name, so it matches only types outside any namespace.
        Type view = t.Assembly.GetType(t.Name + "View");
        if (view != null && typeof(MenuViewBase).IsAssignableFrom(view))
        {
            components.Add(view);
        }
        components.Add(t);
        GameObject go = Child(parent, name);
        return Add(go, components.ToArray());
    }
}
