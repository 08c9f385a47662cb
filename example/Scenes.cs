// The host's scenes, built in code in place of the engine's scene files ("Menu" and "Game"; the
// tutorial scene is not in this code). Art is blank placeholder sprites that carry names.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from GameObjects made in code. Engine.Frame calls a builder after clearing the
/// object list. Each new GameObject adds itself to Engine.objects, so what a builder makes is the
/// whole scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order matters: each code becomes a sprite in AllFalgSprite and an image under
    /// SelectFlagWindow in this same order.
    /// </summary>
    public static readonly string[] Flags = { "us", "ru", "cn", "de", "fr" };

    /// <summary>
    /// This must run before the frame that loads a scene. A name with no builder gives an empty
    /// scene, and Engine only logs it.
    /// </summary>
    public static void Register()
    {
        SceneManager.registered["Menu"] = BuildMenu;
        SceneManager.registered["Game"] = BuildGame;
    }

    /// <summary>
    /// The loaded scene's first object of that name, active or not.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Linear search in creation order, with no activeInHierarchy check, so hidden windows are
        // found too. It gives null when no object has the name.
        return Engine.objects.Find(obj => obj.name == name);
    }

    /// <summary>
    /// Explicit fields are set first and Fill runs last, so Fill only adds objects for fields still
    /// null. Anything set here, such as a window made inactive, keeps that state.
    /// </summary>
    static void BuildMenu()
    {
        var host = new GameObject("Main");
        var main = host.AddComponent<Main>();
        var days = host.AddComponent<DayliReward>();
        main.dayManager = days;
        var canvas = new GameObject("Canvas");

        main.StartLogoWindow = Make("StartLogoWindow", canvas);
        main.MainWindow = Make("MainWindow", canvas);
        // The names must match public fields of Main exactly. GetField gives null for an unknown
        // name, and SetValue then throws. Each of these windows starts inactive.
        foreach (var window in new[] { "CheckInternetWindow", "StartMainWindow", "SettingWindow", "SelectFlagWindow", "SelectAvatarWindow", "LeaderboardWindow", "MissionWindow", "RewardWindow", "select_window" })
        {
            typeof(Main).GetField(window).SetValue(main, Make(window, canvas, false));
        }

        // The seven-day window: a slot a day under "Panel", children 3 and 4 its claim markers.
        main.Dayrewarded = days.RewardWindow = Make("Dayrewarded", canvas, false);
        main.Dayrewarded.AddComponent<Animator>();
        var panel = Make("Panel", main.Dayrewarded);
        // Each slot gets five children, Part0 to Part4. Parts 0-2 are active and parts 3 and 4
        // start hidden, because j < 3 fails for them.
        for (int i = 0; i < 7; i++)
        {
            var slot = Add<Image>("Day" + i, panel);
            slot.color = new Color(0.8f, 0.8f, 0.8f, 1);
            for (int j = 0; j < 5; j++)
            {
                Make("Part" + j, slot.gameObject, j < 3);
            }
        }

        // The timed-chest window with its video and reward pop-ups.
        main.VideoTimerRewardWindow = days.MainWindow = Make("VideoTimerRewardWindow", canvas, false);
        days.RewardAnim = Add<Animator>("RewardAnim", days.MainWindow);
        days.TimeText = Add<Text>("TimeText", days.MainWindow);
        days.RewardedVideoWindow = Add<Animator>("RewardedVideoWindow", days.MainWindow, false).gameObject;
        days.RewardedWindow = Add<Animator>("RewardedWindow", days.MainWindow, false).gameObject;

        var shop = Add<Shop_Manager>("ShopWindow", canvas, false);
        shop.Windows = new[] { Make("GeneralTab", shop.gameObject), Make("CoinsTab", shop.gameObject), Make("GemsTab", shop.gameObject) };
        // The index into GlobalData.isOpenedSkins, whose length is 9, so 7 is in range.
        shop.VideoSkin = 7;
        main.ShopWindow = shop.gameObject;
        days.m_Shop_Manager = shop;

        // StartMainWindow is only set by the reflection loop above, so these lines must stay after
        // it.
        main.NameInput = Add<InputField>("NameInput", main.StartMainWindow);
        main.FlagSelected = Add<Image>("FlagSelected", main.StartMainWindow);
        main.AllFalgSprite = new List<Sprite>();
        foreach (var flag in Flags)
        {
            // Art makes a new Sprite on each call, so the list entry and the flag image share a
            // name but are separate objects.
            main.AllFalgSprite.Add(Art(flag));
            Add<Image>(flag, main.SelectFlagWindow).sprite = Art(flag);
        }

        main.AllAvatars = new Sprite[7];
        main.AvatarGridImage = new Image[7];
        // There are seven avatars, matching the length of GlobalData.isOpenedAvatars. Each cell's
        // children are Picture at index 0 and Lock at index 1.
        for (int i = 0; i < 7; i++)
        {
            main.AllAvatars[i] = Art("avatar" + i);
            main.AvatarGridImage[i] = Add<Image>("AvatarCell" + i, main.SelectAvatarWindow);
            Add<Image>("Picture", main.AvatarGridImage[i].gameObject).sprite = main.AllAvatars[i];
            Make("Lock", main.AvatarGridImage[i].gameObject);
        }
        // Index 0 sits on the main window and index 1 on the start window.
        main.AvatarsImage = new[] { Add<Image>("AvatarMain", main.MainWindow), Add<Image>("AvatarStart", main.StartMainWindow) };
        main.CoinSelectAvatars = Add<Text>("CoinSelectAvatars", main.SelectAvatarWindow);
        main.NoADSButtons = new[] { Make("NoADSButton", main.MainWindow), Make("NoADSShopButton", shop.gameObject) };
        // The lowercase dayrewarded is a separate field from Dayrewarded: an inactive marker under
        // MainWindow.
        main.dayrewarded = Make("dayrewarded", main.MainWindow, false);

        main.LoadingAnim = Add<Animator>("LoadingAnim", canvas, false);
        main.LoadingBar = Add<Image>("LoadingBar", main.LoadingAnim.gameObject);
        main.LoadingBar.fillAmount = 0;

        var tutorial = Add<TutorialManager>("TutorialManager", canvas);
        // The message starts hidden; ShowMessage turns it on after its delay.
        tutorial.MessageText = Add<Text>("TutorialMessage", tutorial.gameObject, false);
        tutorial.OtherObj = new[] { Make("TutorialPointer", tutorial.gameObject) };
        Add<MissionManager>("MissionManager", canvas).NewRewardMarker = Make("NewRewardMarker", main.MainWindow, false);
        days.Particles = new[] { Add<ParticleSystem>("Particle0", canvas), Add<ParticleSystem>("Particle1", canvas) };

        // Fill runs for main first, then days. Any reference either script still lacks becomes an
        // active child of MainWindow named after its field.
        Fill(main, main.MainWindow);
        Fill(days, main.MainWindow);
    }

    static void BuildGame()
    {
        // Scene roots are made with a null parent.
        var map = Add<MapChange>("Map", null);
        map.containerMap = Add<Image>("BigMap", map.gameObject);
        string[] seasons = { "spring", "summer", "autumn", "winter" };
        // The sprites are named in lowercase, in spring, summer, autumn, winter order. A sprite's
        // name is all that tells the seasons apart.
        map.BigMap = Array.ConvertAll(seasons, Art);
        foreach (var season in seasons)
        {
            // Each season field gets a tree and a rock. Both are created active.
            typeof(MapChange).GetField(season).SetValue(map, new[] { Make(season + "Tree", map.gameObject), Make(season + "Rock", map.gameObject) });
        }

        var crate = Add<Fall>("Crate", null);
        crate.gameObject.AddComponent<Rigidbody2D>();
        crate.gameObject.AddComponent<BoxCollider2D>();
        crate.gameObject.AddComponent<SpriteRenderer>();
        Make("Parachute", crate.gameObject);
        // The loot objects are hidden roots, not children of the crate.
        crate.M249 = Make("M249", null, false);
        crate.AWM = Make("AWM", null, false);
        crate.Armor = Make("Armor", null, false);
        crate.Kit = Make("Kit", null, false);
        // The floor and player carry tags as well as names; tests find them by name.
        Add<BoxCollider2D>("Floor", null).gameObject.tag = "Floor";
        Add<BoxCollider2D>("Player", null).gameObject.tag = "Player";

        var ragdoll = Add<DeadScript>("Ragdoll", null);
        // Adds a child with a Rigidbody2D and a collider under the ragdoll. The body is made
        // first, so it is child 0 and the legs are children 1 and 2.
        Rigidbody2D Part(string name)
        {
            var part = Add<Rigidbody2D>(name, ragdoll.gameObject);
            part.gameObject.AddComponent<BoxCollider2D>();
            return part;
        }
        ragdoll.rBody = Part("Body");
        ragdoll.Legs = new[] { Part("LegLeft"), Part("LegRight") };
    }

    /// <summary>
    /// A null parent leaves the object at the root. A parent that is inactive hides the new object
    /// through activeInHierarchy even when active is true.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent?.transform);
        obj.SetActive(active);
        return obj;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The sprite carries only its name; there is no texture.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// Gives each still unassigned public reference field of the script a new object named after
    /// the field, under parent.
    /// </summary>
    static void Fill(Component script, GameObject parent)
    {
        foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Value-type fields are never null, so they are always skipped. Null array fields
            // match neither branch below and stay null.
            if (field.GetValue(script) != null)
            {
                continue;
            }
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(script, Make(field.Name, parent));
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                // AddComponent(Type) builds the component with Activator.CreateInstance. For
                // example, a null Text field named X becomes a child X of parent that carries a
                // new Text.
                field.SetValue(script, Make(field.Name, parent).AddComponent(field.FieldType));
            }
        }
    }
}
