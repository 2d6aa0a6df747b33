/*
 * Builds the objects of the Login and Map_00 scenes in code, with the field wiring the game's
 * controllers read. Make creates a named child holding one component, runs an optional setUp for
 * values the automatic filling must not invent, then Fill gives every unset public GameObject
 * field, and every unset public field of a concrete component type, a child of the same name,
 * recursing into components it creates. After Make returns, the builders reparent parts, add NGUI
 * components, set positions and switch objects off by hand. Prefab and Template make inactive
 * originals for cloning. Each scene begins with its own global object holding the singletons and
 * database settings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the objects that the scenes Login and Map_00 would hold. One helper makes an object with
/// a component and fills each unset public object field with a child named after the field; lists
/// and values are set by hand.
/// </summary>
public static class Scenes
{
    public static void BuildLogin()
    {
        GlobalComponentPrefab();
        // The panel stack is made inside setUp, so the controller's panelStack field is already
        // set when Fill runs and no bare stack is added.
        LoginUIController controller = Make<LoginUIController>("LoginUIController", null, stack =>
        {
            PanelLoginStack panelStack = Make<PanelLoginStack>("panelStack", stack.transform, PublicPanels);
            panelStack.bgStack = PanelStack.LoginMain;
            stack.panelStack = panelStack;
        });
        // This panel was created by Fill from the stack's field of the same name.
        PanelLoginMainUI main = controller.panelStack.panelLoginMainUI;
        // Add keeps a toggle that is already there instead of adding a second one.
        Add<UIToggle>(main.goBtnSound);
        PromotionSlots(Make<WidgetADItem>("widgetADItem", main.transform));
        // The ad dialog was made by Fill on the controller; turning off its widget root hides it
        // while its object stays active.
        controller.widgetADDialog.goWidgetRoot.SetActive(false);
        Make<WidgetTouchEffect>("WidgetTouchEffect", null, effect =>
        {
            // Active, as the prefab asset is: the clone's particles must be active to be found.
            effect.goEffectPrefab = Child("TouchEffect", null);
            Make<ParticleSystem>("Sparks", effect.goEffectPrefab.transform);
        });
    }

    public static void BuildMap()
    {
        GlobalComponentPrefab();
        // Built by hand, not with Make, so Fill never runs on the player's components.
        GameObject player = new GameObject("Player");
        player.AddComponent<FPSPlayer>();
        PlayerWeapons weapons = player.AddComponent<PlayerWeapons>();
        List<GameObject> weaponOrder = new List<GameObject>();
        // Nine weapon children; their order here is the order of weaponOrder.
        foreach (string id in new[] { "WPN010101", "WPN010201", "WPN010202", "WPN010301", "WPN010401", "WPN010501", "WPN010502", "WPN010503", "WPN010601" })
        {
            GameObject weapon = Child(id, player.transform);
            weapon.AddComponent<WeaponBehavior>().weaponID = id;
            // The mask has only bit 13 set (8192), the same number as the Zombie template's layer
            // below.
            weapon.GetComponent<WeaponBehavior>().bulletMask = 1 << 13;
            weaponOrder.Add(weapon);
        }
        weapons.weaponOrder = weaponOrder.ToArray();
        GameObject look = Child("MouseLook", player.transform);
        // The look object sits 1.6 units above the player's origin, with the camera under it.
        look.transform.localPosition = new Vector3(0, 1.6f, 0);
        look.AddComponent<SmoothMouseLook>();
        GameObject camera = Child("MainCamera", look.transform);
        camera.AddComponent<Camera>();
        // playerObj is how Host finds the player for "hurt" and "kill".
        camera.AddComponent<CameraControl>().playerObj = player;

        Make<WaveManager>("WaveManager", null, manager =>
        {
            // Set in setUp so Fill does not make these positions at the manager's own place.
            manager.tutorialPlayerBirthPos = Child("TutorialBirthPos", manager.transform).transform;
            manager.playerBirthPos = new[] { Child("BirthPos1", manager.transform).transform, Child("BirthPos2", manager.transform).transform };
            // BirthPos1 stays at the origin, BirthPos2 moves to x 10 and the tutorial spawn to z
            // -10.
            manager.playerBirthPos[1].position = new Vector3(10, 0, 0);
            manager.tutorialPlayerBirthPos.position = new Vector3(0, 0, -10);
            // Inactive original shared by every wave, so the template itself never acts in the
            // scene.
            GameObject npc = Template("Zombie");
            npc.layer = 13;
            npc.AddComponent<AI>();
            npc.AddComponent<CharacterDamage>();
            npc.AddComponent<Collider>().size = new Vector3(1, 2, 1);
            // Each drop lists ID, count and chance: 20 coins at 60, 5 souls at 30, 1 diamond at
            // 10.
            npc.AddComponent<WidgetDeathDrop>().dropProps = new List<DeathDropData>
            {
                Drop(PropData.PROP_ID_COIN, 20, 60, "Coin"),
                Drop(PropData.PROP_ID_SOUL, 5, 30, "Soul"),
                Drop(PropData.PROP_ID_DIAMOND, 1, 10, "Diamond")
            };
            // Seven waves; wave d gets d + 2 NPCs, so 2 on the first and 8 on the last.
            manager.waves = new WaveManager.Wave[7];
            for (int day = 0; day < manager.waves.Length; day++)
            {
                manager.waves[day] = new WaveManager.Wave { npcPrefab = npc, npcCount = day + 2 };
            }
        });

        BattleUIController controller = Make<BattleUIController>("BattleUIController", null, ui =>
        {
            // Built inside setUp for the same reason as the login stack: the field is set before
            // the controller is filled.
            ui.panelStack = Make<PanelBattleStack>("panelStack", ui.transform, stack =>
            {
                PublicPanels(stack);
                stack.panelFadeMask = Make<PanelFadeMask>("panelFadeMask", stack.transform);
                // A widget so Show can print its alpha; it stays off until the game switches it
                // on.
                Add<UIWidget>(stack.panelFadeMask.gameObject);
                stack.panelFadeMask.gameObject.SetActive(false);
                stack.panelDialogue = Make<PanelDialogue>("panelDialogue", stack.transform, dialogue =>
                {
                    // Three dialogues of two lines each; the keys are also the label objects'
                    // names.
                    dialogue.dialogue1 = Dialogue("dialogue1", dialogue.transform, "Dialogue1_Line1", "Dialogue1_Line2");
                    dialogue.dialogue2 = Dialogue("dialogue2", dialogue.transform, "Dialogue2_Line1", "Dialogue2_Line2");
                    dialogue.dialogue3 = Dialogue("dialogue3", dialogue.transform, "Dialogue3_Line1", "Dialogue3_Line2");
                });
                stack.panelAimCrossHair = Make<PanelAimCrossHair>("panelAimCrossHair", stack.transform, aim =>
                {
                    aim.widgetAimBase = Make<WidgetAimBase>("widgetAimBase", aim.transform);
                    // The crosshair and the follower get the aim base in setUp, so they share the
                    // one object instead of Fill making each its own.
                    aim.widgetCrossHair = Make<WidgetCrossHair>("widgetCrossHair", aim.transform, cross => cross.widgetAimBase = aim.widgetAimBase);
                    Make<WidgetFollowAim>("widgetFollowAim", aim.transform, follow => follow.widgetAimBase = aim.widgetAimBase);
                });
            });
            ui.panelStack.bgStack = PanelStack.BattleMain;
        });
        PanelBattleStack panels = controller.panelStack;
        PanelBattleMainUI hud = panels.panelBattleMainUI;
        // The three popup originals made by Fill on the HUD each get a popup component; filling it
        // creates headLabel, which then gets a UILocalize.
        foreach (GameObject popup in new[] { hud.goPopupItemCoinPrefab, hud.goPopupItemDiamondPrefab, hud.goPopupItemSoulPrefab })
        {
            WidgetPopupItem item = Fill(popup.AddComponent<WidgetPopupItem>());
            Add<UILocalize>(item.headLabel.gameObject);
        }
        Add<UIToggle>(panels.panelPause.goBtnSound);
        PanelDPControl pads = panels.panelDPControl;
        // The root becomes a widget and the circle and button move under it, each a sprite named
        // after its object.
        Add<UIWidget>(pads.moveDPad.goMoveBtnRoot);
        foreach (GameObject part in new[] { pads.moveDPad.goBgCircle, pads.moveDPad.goMainBtn })
        {
            part.transform.SetParent(pads.moveDPad.goMoveBtnRoot.transform);
            Add<UISprite>(part).spriteName = part.name;
        }
        // Move pad at bottom left and fire button at bottom right; the two touch areas are each
        // 640x720, half of a 1280x720 screen, centred at x -0.89 and 0.89.
        pads.moveDPad.goMoveBtnRoot.transform.position = new Vector2(-1.2f, -0.5f);
        Add<UIWidget>(pads.moveDPad.goTouchArea).width = 640;
        pads.moveDPad.goTouchArea.GetComponent<UIWidget>().height = 720;
        pads.moveDPad.goTouchArea.transform.position = new Vector2(-0.89f, 0);
        Add<UIWidget>(pads.lookDPad.goTouchArea).width = 640;
        pads.lookDPad.goTouchArea.GetComponent<UIWidget>().height = 720;
        pads.lookDPad.goTouchArea.transform.position = new Vector2(0.89f, 0);
        Add<UIWidget>(pads.fireDPad.goFireRoot);
        pads.fireDPad.goMainBtn.transform.SetParent(pads.fireDPad.goFireRoot.transform);
        Add<UISprite>(pads.fireDPad.goMainBtn).spriteName = "FireButton";
        pads.fireDPad.goFireRoot.transform.position = new Vector2(1.2f, -0.5f);
        // Pain overlay is a widget, hidden until damage shows it.
        Add<UIWidget>(panels.panelScreenEffect.widgetPain.goPain);
        panels.panelScreenEffect.widgetPain.goPain.SetActive(false);
        // The day number and the wave-done banner each show their label, hidden until a wave.
        WidgetWave wave = panels.panelWave.widgetWave;
        // Moving each label under its banner makes switching the banner show or hide the label
        // with it.
        wave.waveNumLabel.transform.SetParent(wave.goWidgetWaveNum.transform);
        wave.waveCompeleteLabel.transform.SetParent(wave.goWidgetWaveCompelete.transform);
        wave.waveCompeleteLabel.text = "Wave complete";
        wave.goWidgetWaveNum.SetActive(false);
        wave.goWidgetWaveCompelete.SetActive(false);
        // Top-level object, not part of any panel.
        Make<WidgetFPS>("WidgetFPS", null);
    }

    /// <summary>The global component prefab: the singletons and their databases.</summary>
    private static void GlobalComponentPrefab()
    {
        GameObject global = new GameObject("Prefab_GlobalComponent");
        global.AddComponent<GlobalComponent>();
        // Filled directly since these components are added by AddComponent, not made with Make.
        GlobalSetting setting = Fill(global.AddComponent<GlobalSetting>());
        setting.inputControlType = GlobalSetting.InputControlType.Mobile;
        GlobalDataBase dataBase = Fill(global.AddComponent<GlobalDataBase>());
        // The Sys database is overwritten at each start, the User one kept; the upgrade manager
        // has no script, only its temporary file.
        Database(dataBase.dbManagerSys, "Sys.sql", "Sys.db", true);
        Database(dataBase.dbManagerUser, "User.sql", "User.db", false);
        Database(dataBase.dbManagerForUpgrade, "", "User.db.tmp", false);
        // Seven further singletons, each added to the global object and filled.
        foreach (Type type in new[] { typeof(GlobalCloud), typeof(GlobalAnalyse), typeof(GlobalTutorial), typeof(NetImageHelper), typeof(GlobalGoogleAds), typeof(GlobalPlatformUtil), typeof(GlobalGoogleGameUtil) })
        {
            Fill(global.AddComponent(type));
        }
    }

    private static void Database(SimpleSQL.SimpleSQLManager manager, string script, string file, bool afresh)
    {
        manager.sqlScriptName = script;
        manager.databaseFileName = file;
        manager.overwriteAtStart = afresh;
    }

    /// <summary>The six shared panel prefabs, inactive templates beside the stack.</summary>
    private static void PublicPanels(PanelStackBase stack)
    {
        // The six prefab fields are set by name, so this works for any stack type; one missing
        // from the type makes GetField return null and the call throw.
        Set(stack, "goPrefabPanelShop", ShopPrefab());
        Set(stack, "goPrefabPanelExitGame", Prefab<PanelExitGame>("PanelExitGame").gameObject);
        Set(stack, "goPrefabPanelLoading", Prefab<PanelLoading>("PanelLoading").gameObject);
        Set(stack, "goPrefabPanelRate", Prefab<PanelRate>("PanelRate").gameObject);
        Set(stack, "goPrefabPanelSkillUpgrade", SkillPrefab());
        Set(stack, "goPrefabPanelToast", Prefab<PanelToast>("PanelToast", toast =>
        {
            // The notice fades away over 3 s.
            Add<UIWidget>(toast.gameObject);
            // The tween needs the widget added just above, whose alpha it fades from 1 to 0.
            TweenAlpha fade = Add<TweenAlpha>(toast.gameObject);
            fade.from = 1f;
            fade.to = 0f;
            fade.duration = 3f;
            toast.tweener = fade;
        }).gameObject);
    }

    private static void Set(object target, string field, object value)
    {
        // GetField without flags finds only public fields, static or instance.
        target.GetType().GetField(field).SetValue(target, value);
    }

    private static GameObject ShopPrefab()
    {
        PanelShop shop = Prefab<PanelShop>("PanelShop", panel =>
        {
            panel.shopPistol = Category<ShopPistol, ShopItemPistol>(panel, "shopPistol", null, Coins("WPN010201", 500), Coins("WPN010202", 1500));
            // The legendary rifle is set in setUp, placed under the shop panel rather than the
            // rifle category, and priced 200 diamonds.
            panel.shopRifle = Category<ShopRifle, ShopItemRifle>(panel, "shopRifle", rifles => rifles.legendWeapon = Item<ShopItemRifle>(panel.transform, "legendWeapon", Price("WPN010503", 1, PropData.PROP_ID_DIAMOND, 200)),
                Coins("WPN010301", 2000), Coins("WPN010401", 3000), Coins("WPN010501", 2500), Coins("WPN010502", 3500), Coins("WPN010601", 5000));
            panel.shopKnife = Category<ShopKnife, ShopItemKnife>(panel, "shopKnife", null, Coins("WPN010101", 300));
            panel.shopSupply = Category<ShopSupply, ShopItemSupply>(panel, "shopSupply", null, Coins(PropData.PROP_ID_GRENADE, 200), Coins(PropData.PROP_ID_AID, 300), Price(PropData.PROP_ID_REVIVE, 1, PropData.PROP_ID_DIAMOND, 10));
            panel.shopMercenary = Category<ShopMercenary, ShopItemMercenary>(panel, "shopMercenary", null, Coins("MRC000001", 1000), Price("MRC000002", 1, PropData.PROP_ID_DIAMOND, 50));
            // Free items cost 0 coins: 500 coins, and one grenade.
            panel.freeItems.Add(Item<ShopItemAD>(panel.transform, "freeCoin", Price(PropData.PROP_ID_COIN, 500, PropData.PROP_ID_COIN, 0)));
            panel.freeItems.Add(Item<ShopItemAD>(panel.transform, "freeGrenade", Price(PropData.PROP_ID_GRENADE, 1, PropData.PROP_ID_COIN, 0)));
            foreach (ShopCategory category in new[] { panel.shopPistol, panel.shopRifle, panel.shopKnife, panel.shopSupply, panel.shopMercenary })
            {
                // Each toggle is named "toggle_" plus the category's object name and switches that
                // category's object on.
                GameObject toggle = Child("toggle_" + category.name, panel.transform);
                Add<UIToggle>(toggle);
                Add<UIToggledObjects>(toggle).activate = new List<GameObject> { category.gameObject };
                panel.categoryToggles.Add(toggle);
            }
        });
        return shop.gameObject;
    }

    private static TCategory Category<TCategory, TItem>(PanelShop shop, string name, Action<TCategory> setUp, params ShopItemData[] items)
        where TCategory : ShopCategory where TItem : ShopItem
    {
        // setUp runs first, then one item child per data entry, named after the item's ID.
        TCategory category = Make<TCategory>(name, shop.transform, setUp);
        foreach (ShopItemData data in items)
        {
            Item<TItem>(category.transform, data.ID, data);
        }
        return category;
    }

    private static T Item<T>(Transform parent, string name, ShopItemData data) where T : ShopItem
    {
        return Make<T>(name, parent, item =>
        {
            item.itemData = data;
            // The equip button shows only for what is owned.
            item.goHave = Child("goHave", item.transform);
            // The equip button is both made and given a toggle here, nested under goHave.
            Add<UIToggle>(item.goBtnEquip = Child("goBtnEquip", item.goHave.transform));
        });
    }

    private static ShopItemData Coins(string id, int price)
    {
        // One unit priced in coins, e.g. Coins("WPN010201", 500) is one item for 500 coins.
        return Price(id, 1, PropData.PROP_ID_COIN, price);
    }

    private static ShopItemData Price(string id, int count, string priceID, int priceCount)
    {
        return new ShopItemData { ID = id, count = count, priceID = priceID, priceCount = priceCount };
    }

    private static GameObject SkillPrefab()
    {
        PanelSkillUpgrade panel = Prefab<PanelSkillUpgrade>("PanelSkillUpgrade", skills =>
        {
            for (int i = 1; i <= 15; i++)
            {
                // "000000" pads to six digits, so i = 1 gives "SKL000001" and i = 15 "SKL000015".
                string id = "SKL" + i.ToString("000000");
                skills.skillItems.Add(Make<WidgetSkillItem>(id, skills.transform, item =>
                {
                    item.skillID = id;
                    item.goLevelRoot = Child("goLevelRoot", item.transform);
                    for (int pip = 1; pip <= 3; pip++)
                    {
                        // Three pip sprites per skill under its level root.
                        Make<UISprite>("pip" + pip, item.goLevelRoot.transform);
                    }
                }));
            }
        });
        panel.goTutorialFinger.transform.SetParent(panel.goSkillTutorial.transform);
        Add<UISprite>(panel.goTutorialFinger).spriteName = "Finger";
        // Index 8 is the ninth skill, SKL000009, whose position the first tutorial target copies.
        panel.goTutorialDest0.transform.position = panel.skillItems[8].transform.position;
        // The chosen skill's details and its upgrade button sit under the active item root.
        foreach (Component part in new Component[] { panel.activeItemIcon, panel.activeItemNameLabel, panel.activeItemDspLabel, panel.activeItemLevelLabel, panel.activeItemFromLabel, panel.activeItemToLabel, panel.soulCostLabel, panel.goBtnUpgrade.transform })
        {
            part.transform.SetParent(panel.goActiveItemRoot.transform);
        }
        // The chained assignment puts the upgrade button and the second tutorial target at the
        // same point (0.5, -0.5, 0).
        panel.goBtnUpgrade.transform.position = panel.goTutorialDest1.transform.position = new Vector3(0.5f, -0.5f, 0);
        return panel.gameObject;
    }

    /// <summary>A widget that shows its lines one after another, each typed out.</summary>
    private static WidgetDialogue Dialogue(string name, Transform parent, params string[] keys)
    {
        // Each key becomes a label with that localize key and a typewriter; triggers and lines are
        // appended in key order, and the root stays off until the dialogue is shown.
        return Make<WidgetDialogue>(name, parent, dialogue =>
        {
            dialogue.goWidgetRoot = Child("goWidgetRoot", dialogue.transform);
            foreach (string key in keys)
            {
                GameObject line = Child(key, dialogue.goWidgetRoot.transform);
                line.AddComponent<UILabel>();
                Add<UILocalize>(line).key = key;
                dialogue.slideTriggers.Add(line.AddComponent<TypewriterEffect>());
                dialogue.goDialogues.Add(line);
            }
            dialogue.goWidgetRoot.SetActive(false);
        });
    }

    /// <summary>The six promotion slots, each with a label and a blank icon.</summary>
    private static void PromotionSlots(WidgetADItem widget)
    {
        for (int i = 1; i <= 6; i++)
        {
            // Reads fields goADItem1 to goADItem6 by name; each slot object was made by Fill.
            GameObject slot = (GameObject)typeof(WidgetADItem).GetField("goADItem" + i).GetValue(widget);
            Make<UILabel>("name", slot.transform);
            Make<UITexture>("icon", slot.transform);
        }
    }

    private static DeathDropData Drop(string id, int count, int chance, string name)
    {
        return new DeathDropData { dropID = id, dropCount = count, dropChance = chance, Name = name };
    }

    // ---- the helper ----

    /// <summary>An inactive object used as a prefab or clone template.</summary>
    private static GameObject Template(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    private static T Prefab<T>(string name, Action<T> setUp = null) where T : Component
    {
        // Deactivated after Make, so the filled children stay active themselves and only the
        // prefab's root is off.
        T component = Make<T>(name, null, setUp);
        component.gameObject.SetActive(false);
        return component;
    }

    public static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // false keeps the child's local position at zero rather than its world position.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    private static T Add<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }

    /// <summary>An object with the component; setUp sets by hand what the filling must not make.</summary>
    public static T Make<T>(string name, Transform parent, Action<T> setUp = null) where T : Component
    {
        // setUp runs before Fill, and Fill leaves already-set fields alone, so values given by
        // hand win.
        T component = Child(name, parent).AddComponent<T>();
        if (setUp != null)
        {
            setUp(component);
        }
        return Fill(component);
    }

    /// <summary>
    /// Each unset public object field gets a child named after it: a GameObject, or an object with
    /// the field's component, filled the same way. A panel's root is its own object; a widget's
    /// root is a child holding its parts.
    /// </summary>
    private static T Fill<T>(T component) where T : Component
    {
        Transform parent = component.transform;
        PanelBase panel = component as PanelBase;
        if (panel != null && panel.goPanelRoot == null)
        {
            // A panel with no root set uses its own object as its root.
            panel.goPanelRoot = panel.gameObject;
        }
        WidgetBase widget = component as WidgetBase;
        if (widget != null)
        {
            if (widget.goWidgetRoot == null)
            {
                // A widget's parts go under this child, so switching the root off hides every part
                // while the widget's own object stays active.
                widget.goWidgetRoot = Child("goWidgetRoot", component.transform);
            }
            parent = widget.goWidgetRoot.transform;
        }
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Any field already holding a live Unity object is kept; fields of other types read as
            // unset here, but only GameObject and component types are filled below.
            if (field.GetValue(field.IsStatic ? null : component) as UnityEngine.Object)
            {
                continue;
            }
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(component, Child(field.Name, parent));
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
            {
                // Abstract component types are skipped and stay null, since AddComponent needs a
                // concrete type.
                Component made = Child(field.Name, parent).AddComponent(field.FieldType);
                field.SetValue(component, made);
                // The new component is filled in turn, so nested panels and widgets get their own
                // children all the way down.
                Fill(made);
            }
        }
        return component;
    }
}
