// The host's part of the two scenes, "Menu" and "Game": only the objects that the scripts look up or are
// handed in their fields, placed so that they meet as the scripts expect. Art and sound are blank
// placeholders (named objects, named empty clips).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // The bow, and Ravan's ten heads on an arc around it: every head lies within the aim's limits, at
    // its own angle, so an arrow fired at one meets no other first. Left heads, the main head, right heads.
    public static readonly Vector3 Bow = new Vector3(-6f, -2.5f, 0);
    public static Vector3 HeadPosition(int place)
    {
        double a = (43.25 - 1.5 * place) * Math.PI / 180;
        return Bow + new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0) * 20f;
    }

    public static void Register()
    {
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("Game", Game);
    }

    static void Menu()
    {
        Sound();
        var home = new GameObject("Home_Screen").AddComponent<Home_Screen>();
        home.Blk_layer = Make("Blk_layer", false);
        home.Setting = Popup("Setting");
        home.Shop = Popup("Shop");
        home.S_off = Make("S_off");
        home.M_off = Make("M_off");
        new GameObject("HanumanDada").AddComponent<HanumanDada>().hanuman = Make("hanuman", true, -527, -300);
        new GameObject("DDOL").AddComponent<DDOL>();
        new GameObject("IAPManager").AddComponent<IAPManager>();
    }

    static void Game()
    {
        Sound();
        var camera = Make("Main Camera", true, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var ui = new GameObject("Game_UI").AddComponent<Game_UI>();
        ui.Btns = Make("Btns");
        ui.Win_Can = Make("Win_Can", false);
        ui.Win = Make("Win", false);
        ui.Not_Enough = Make("Not_Enough", false);
        ui.Shop = Popup("Shop");
        ui.Pause = Popup("Pause");
        ui.Blk_layer = Make("Blk_layer", false);
        ui.Touch = Make("Touch");
        ui.Touch.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        ui.Coin = Make("Coin").AddComponent<Text>();
        for (int i = 0; i < 10; i++) ui.Not_Enough_Pos.Add(new Vector3(-360 + 80 * i, -120, 0));

        var ram = Make("ram", true, -7.65f, -3.03f);
        ram.tag = "Ram";
        ram.AddComponent<BoxCollider2D>();
        ram.AddComponent<Animation>();
        var popup = Make("Ram_PopUp_Text", true, -7.65f, -1.5f);
        popup.AddComponent<Text>();
        popup.AddComponent<Animation>();

        var ground = Make("Ground", true, 0, -6);
        ground.AddComponent<Ground_Script>();
        var floor = ground.AddComponent<BoxCollider2D>();
        floor.size = new Vector2(60, 1);
        floor.isTrigger = true;

        var ai = new GameObject("Ravan").AddComponent<AI>();
        ai.Arrow = Prefab("Arrow");
        ai.Arrow.AddComponent<AI_Arrow>();
        ai.Flame_ = Prefab("Flame");
        for (int place = 0, side = 0; place < 10; place++)
        {
            var head = Make(place == 4 ? "Main_Head" : "Head_" + ++side, true, HeadPosition(place).x, HeadPosition(place).y);
            head.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            if (place == 4)
            {
                ai.Main_head = head.transform;
                continue;
            }
            (place < 4 ? ai.__Rawan_Head__Left : ai.__Rawan_Head__Right).Add(head.transform);
            ai.Head_List.Add(HeadPosition(place));
            ai.POs_Aag.Add(HeadPosition(place));
        }

        // Start_Position and End_Position lie on the bow's line of fire, 30 degrees above its x axis.
        var bow = Make("Bow", true, Bow.x, Bow.y);
        var clk = bow.AddComponent<Clk>();
        clk.Start_Position = Make("Start_Position", true, Bow.x + 0.866f, Bow.y + 0.5f).transform;
        clk.End_Position = Make("End_Position", true, Bow.x + 34.64f, Bow.y + 20f).transform;
        clk.Start_Position.SetParent(bow.transform);
        clk.End_Position.SetParent(bow.transform);
        clk.Arrow = new GameObject[11];
        clk.Arrow[0] = Prefab("Arrow");
        for (int n = 1; n < 10; n++) (clk.Arrow[n] = Prefab("Power_Arrow_" + n)).AddComponent<Power_Arrow>();
        (clk.Arrow[10] = Prefab("Power_Arrow_Main")).AddComponent<Power_Arrow_Final>();
    }

    static void Sound()
    {
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.BGAudio = Make("Music").AddComponent<AudioSource>();
        sound.SFXAudio = Make("Sound").AddComponent<AudioSource>();
        sound.BG = new[] { new AudioClip("menu music"), new AudioClip("battle music") };
        sound.SFX = new[] { new AudioClip("shot"), new AudioClip("sound 1"), new AudioClip("win"), new AudioClip("ram hit") };
    }

    static GameObject Make(string name, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    static GameObject Popup(string name)
    {
        var g = Make(name);
        g.transform.localScale = new Vector3(0, 0, 1);
        return g;
    }

    // An arrow or flame prefab, with a small box (arrows touch what they fly into).
    static GameObject Prefab(string name)
    {
        var g = Make(name);
        g.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
        Engine.KeepOut(g);
        return g;
    }
}
