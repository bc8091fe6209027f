// The start: does the engine's part for the boot scenes, building the objects that scenes 0 and 1 hold.
using UnityEngine;

/// <summary>
/// BOOT and ENTRY_POINT are build indices; Program loads BOOT first, and each is paired with its
/// builder in Register.
/// </summary>
public static class Scenes
{
    public const int BOOT = 0;
    public const int ENTRY_POINT = 1;

    public static void Register()
    {
        // Builders are passed as delegates and are not called here, so no scene object exists
        // until EngineLoop invokes them for that index.
        EngineLoop.RegisterScene(BOOT, "Boot", () => new GameObject("LoadEntryPoint").AddComponent<LoadEntryPoint>());
        EngineLoop.RegisterScene(ENTRY_POINT, "EntryPoint", BuildEntryPoint);
    }

    // Scene 1: EntryPoint and its inactive "singletons" object with the game's persistent singletons.
    public static void BuildEntryPoint()
    {
        GameObject singletons = new GameObject("singletons");
        // The root is turned off before any component is added, so their Awake methods wait until
        // the object is activated, after every child, font, CSV and hint field below has been set.
        singletons.SetActive(false);

        Localization localization = Child(singletons, "Localization").AddComponent<Localization>();
        localization.textCSV = Resources.Load<TextAsset>("Localization");

        GameObject audio = Child(singletons, "AudioSingleton");
        // Music has to be the first AudioSource under the object: AudioSingleton skips source 0
        // and maps "Effect" + i to sound index i, so this creation order fixes each effect's
        // number.
        Child(audio, "Music").AddComponent<AudioSource>();
        for (int i = 0; i < AudioManagerIndices.NUM_AUDIO_EFFECTS; i++)
        {
            Child(audio, "Effect" + i).AddComponent<AudioSource>();
        }
        Child(audio, "SongDisplayer");
        // AudioSingleton is added after all its AudioSource children exist, since its Awake
        // collects them.
        audio.AddComponent<AudioSingleton>();
        audio.AddComponent<SettingsManager>();
        audio.AddComponent<MusicAudioManager>();

        Child(singletons, "VibrationSingleton").AddComponent<VibrationSingleton>();
        FontHolder fonts = Child(singletons, "FontHolder").AddComponent<FontHolder>();
        // One Font instance fills every language slot, and the same is done for the TextMesh fonts
        // below.
        fonts.en_us = fonts.ru_ru = fonts.de_de = fonts.es_es = fonts.fr_fr = fonts.it_it = fonts.pt_br = fonts.ja_jp = fonts.ko_kr = fonts.zh_cn = fonts.zh_tw = new Font();
        TextMeshFontHolder tmpFonts = Child(singletons, "TextMeshFontHolder").AddComponent<TextMeshFontHolder>();
        tmpFonts.en_us = tmpFonts.ru_ru = tmpFonts.de_de = tmpFonts.es_es = tmpFonts.fr_fr = tmpFonts.it_it = tmpFonts.pt_br = tmpFonts.ja_jp = tmpFonts.ko_kr = tmpFonts.zh_cn = tmpFonts.zh_tw = new TMPro.TMP_FontAsset();
        GameObject hints = Child(singletons, "HintManager");
        // HintManager and its HintCollection sit on the same object, and the manager's field
        // points at that collection.
        hints.AddComponent<HintManager>().hintCollection = hints.AddComponent<HintCollection>();
        hints.GetComponent<HintCollection>().hints = new GameplayHint[]
        {
            new GameplayHint { text = "txt_hint_multiplier", specialType = HintManager.HintSpecialType.Undefined, priority = 0 },
            new GameplayHint { text = "txt_hint_challenges", specialType = HintManager.HintSpecialType.Undefined, priority = 0 },
            new GameplayHint { text = "txt_hint_bank", specialType = HintManager.HintSpecialType.Undefined, priority = 0 },
            new GameplayHint { text = "txt_hint_night", specialType = HintManager.HintSpecialType.Undefined, priority = 0 },
            new GameplayHint { text = "txt_hint_spinouts", specialType = HintManager.HintSpecialType.Spinnouts, priority = 1 },
        };
        Child(singletons, "PlayerSpawnSingleton").AddComponent<PlayerSpawnSingleton>();

        // EntryPoint is its own root object, not under singletons, and is handed the still
        // inactive hierarchy.
        new GameObject("EntryPoint").AddComponent<EntryPoint>().singletons = singletons;
    }

    /// <summary>
    /// The new child is created active, but while the parent chain is inactive it stays inactive in
    /// the hierarchy too.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
