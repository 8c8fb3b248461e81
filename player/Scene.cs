// The scenes, built in code as the Unity player would load them: every object that a serialized field
// of src/ points to, with blank named placeholder sprites. Screens and templates start inactive.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene under one Canvas that is created inactive, and wires script fields by
/// reflection; Program activates the canvas it returns.
/// </summary>
public static class Scene {
    /// <summary>
    /// Eleven speaker names, one placeholder icon per name for iconsWho, in the same order as the
    /// eleven colorsPerson colours.
    /// </summary>
    static readonly string[] speakers = { "mita", "player", "kindmita", "cap", "brokemita", "shorthairs", "ghost", "dreammita", "mila", "lampinman", "mitafon" };

    /// <summary>
    /// Defaults give a 100x30 object at (0, 0). The parent is set first and activation last, so an
    /// object made under an inactive parent stays inactive in the hierarchy whatever active says.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 30, bool active = true) {
        var g = new GameObject(name);
        g.transform.parent = parent;
        var rect = (RectTransform)g.transform;
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        g.SetActive(active);
        return g;
    }
    static Sprite Art(string name) {
        // Every placeholder is a fresh 1x1 sprite told apart only by its name, which Show prints.
        // Two calls with one name give two different sprites, so where a field must hold the very
        // sprite already on an image, that sprite is passed instead (helperSpriteRight,
        // spriteSoundNotExist).
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }
    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0) {
        var label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }
    static Image Picture(string name, Transform parent, string sprite, float x = 0, float y = 0, bool active = true) {
        // Pictures are 30x30.
        var image = Make(name, parent, x, y, 30, 30, active).AddComponent<Image>();
        image.sprite = Art(sprite);
        return image;
    }
    /// <summary>A field of the component by name, private ones too.</summary>
    static void Set(object target, string field, object value) {
        // GetField on the runtime type finds public and inherited non-private fields, but a
        // private field only if that class itself declares it. A wrong name gives null here and
        // the build throws NullReferenceException; a value of the wrong type makes SetValue throw.
        // Both happen before the command loop, so either ends the program.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
    /// <summary>An Interface_Button (Image, child 0 a Text, or an Image named Icon) whose eventDown calls the method.</summary>
    static Interface_Button Button(string name, Transform parent, float x, float y, Object target, string method, object argument = null, string label = null, string helper = null) {
        var g = Make(name, parent, x, y, 100, 40);
        g.AddComponent<Image>().sprite = Art("Button");
        var button = g.AddComponent<Interface_Button>();
        // Without a label the child is an Icon whose sprite carries the button's own name, so Show
        // prints for example sprite=Play.
        if (label != null) Label("Text", g.transform, label); else Picture("Icon", g.transform, name);
        // A persistent listener, so when Host.Clone copies the hierarchy holding the button, the
        // copy calls the copied target.
        if (target != null) button.eventDown.AddPersistentListener(target, method, argument);
        if (helper != null) Set(button, "helper", helper);
        return button;
    }

    public static GameObject BuildMain() {
        var canvas = new GameObject("Canvas");
        // Inactive from the start, so nothing below it is active in the hierarchy until Program
        // switches it on.
        canvas.SetActive(false);
        var root = canvas.transform;

        var mainObject = Make("Main", root);
        mainObject.AddComponent<AudioSource>();
        var main = mainObject.AddComponent<Main>();
        // Folder, Voice and Location start inactive; Main is the one script object active under
        // the canvas.
        var folder = Make("Folder", root, active: false).AddComponent<OpenmainLocation>();
        var voice = Make("Voice", root, active: false).AddComponent<MainVoice>();
        var location = Make("Location", root, active: false);
        location.AddComponent<AudioSource>();
        var dialogues = location.AddComponent<MainLocation>();

        // Main: tooltip, error popup template, folder path, name panel, animation curves.
        var tooltip = Picture("Tooltip", root, "TooltipRight", active: false);
        // Errors holds the inactive Error template; the template's image is fully transparent.
        var errors = Make("Errors", root, 0, -700);
        var error = Make("Error", errors.transform, 15, 20, 300, 25, false);
        error.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        var popup = error.AddComponent<Interface_Error>();
        Set(popup, "main", main);
        Set(popup, "text", Label("Text", error.transform, ""));
        // The name panel starts hidden.
        var namePanel = Make("NamePanel", root, 400, -300, 400, 120, false);
        var enterName = namePanel.AddComponent<EnterNameLocation>();
        Set(enterName, "inputText", Make("Input", namePanel.transform).AddComponent<InputField>());
        Button("Apply", namePanel.transform, 0, -50, enterName, "ButtonApply", label: "Apply");
        Button("Cancel", namePanel.transform, 110, -50, enterName, "ButtonCancel", label: "Cancel");
        Set(main, "mainVoice", voice);
        Set(main, "mainDialogues", dialogues);
        Set(main, "mainFolder", folder);
        Set(main, "helperText", Label("Text", tooltip.transform, ""));
        // The tooltip's own sprite, so helperSpriteRight and the tooltip image hold the same
        // sprite object.
        Set(main, "helperSpriteRight", tooltip.sprite);
        Set(main, "helperSpriteLeft", Art("TooltipLeft"));
        Set(main, "exampleButtonOff", Art("ButtonOff"));
        Set(main, "exampleButtonOn", Art("ButtonOn"));
        Set(main, "error", error);
        Set(main, "textMainFolder", Label("FolderPath", root, "", 0, -690));
        Set(main, "inputObjectText", enterName);
        // One curve through 1, 0, 1 and 0 at times 0, 0.25, 0.5 and 1.
        Set(main, "animations", new[] { new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.25f, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)) });

        // The folder screen.
        Set(folder, "main", main);
        // Rises from 0 to 1 at time 0.5 and falls back to 0 at 1.
        Set(folder, "animationImage", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)));
        Set(folder, "imageHint", Picture("Hint", folder.transform, "Hint"));
        // Stored as the button's Transform rather than the component.
        Set(folder, "buttonOpen", Button("Open", folder.transform, 0, 38, folder, "Open", label: "Open").transform);
        Set(folder, "buttonCancel", Button("Cancel", folder.transform, -52, 38, folder, "Cancel", label: "Cancel").transform);

        // Built after Main's fields are set; both builders take main as well.
        BuildVoice(voice, main);
        BuildLocation(dialogues, main);

        // The drop target is active under the root and is given the dialogue screen's script.
        var dragAndDrop = Make("DragAndDrop", root).AddComponent<FileDragAndDrop>();
        Set(dragAndDrop, "locationDialogue", dialogues);
        return canvas;
    }

    /// <summary>
    /// A list row template: Interface_Button is added directly, so it has no listener and no
    /// helper; it also gets Voice_ButtonLanguage and a label reading Create. It stays active as the
    /// list's first child.
    /// </summary>
    static GameObject ListRow(Transform list) {
        var row = Make("Row", list, 0, -5, 200, 30);
        row.AddComponent<Image>().sprite = Art("Row");
        row.AddComponent<Interface_Button>();
        row.AddComponent<Voice_ButtonLanguage>();
        Label("Text", row.transform, "Create");
        return row;
    }

    static void BuildVoice(MainVoice voice, Main main) {
        var screen = voice.transform;
        Set(voice, "main", main);
        // Languages and Packs use the same row layout, 220 pixels apart.
        Set(voice, "prefabCaseLanguage", ListRow(Make("Languages", screen, 20, -60, 200, 300).transform));
        Set(voice, "toggleLanguage", Picture("LanguagesToggle", screen, "ToggleLeft", 20, -30));
        Set(voice, "prefabCaseVoice", ListRow(Make("Packs", screen, 240, -60, 200, 300).transform));
        Set(voice, "toggleVoice", Picture("PacksToggle", screen, "ToggleLeft", 240, -30));
        Set(voice, "iconToggleRight", Art("ToggleRight"));
        Set(voice, "textVoice", Label("Header", screen, "", 460, -30));
        // Next, Folder and Back all call main.OpenMain, with 1, 2 and 0.
        Set(voice, "buttonNext", Button("Next", screen, 1150, -660, main, "OpenMain", 1, "Next").gameObject);
        Set(voice, "imageLogo", Picture("Logo", screen, "Logo", 460, -60));
        var credits = Make("Credits", screen, 460, -100, 600, 0);
        var line = Make("Line", credits.transform, 0, 0, 600, 30);
        var caseInfo = line.AddComponent<MainVoice_CaseInfo>();
        Set(caseInfo, "text", Label("Text", line.transform, ""));
        Set(caseInfo, "input", Make("Input", line.transform, active: false).AddComponent<InputField>());
        Set(caseInfo, "buttonEdit", Button("Edit", line.transform, 400, 0, caseInfo, "ButtonEditLine", label: "Edit").gameObject);
        Set(caseInfo, "buttonApplyEdit", Button("Apply", line.transform, 400, 0, caseInfo, "ButtonApplyEditLine", label: "Apply").gameObject);
        // Edit and Apply share one spot; hiding Apply leaves only Edit visible at start.
        caseInfo.transform.Find("Apply").gameObject.SetActive(false);
        Button("Delete", line.transform, 500, 0, caseInfo, "ButtonDeleteLine", label: "Delete");
        // The credit line is wired and then hidden as a template; Host.Clone copies each object's
        // active flag, so copies made with it start hidden too.
        line.SetActive(false);
        Set(voice, "textInfo", line);
        Set(voice, "infoContent", credits.transform);
        Set(voice, "buttonAddText", Button("Add", credits.transform, 0, 0, voice, "CreateLine", label: "+").transform);
        // DeletePack gets a helper text and an extra child H showing the Hold picture.
        var deletePack = Button("DeletePack", screen, 1040, -660, voice, "DeleteVoice", label: "Delete", helper: "Hold to delete the pack");
        Picture("H", deletePack.transform, "Hold");
        Set(voice, "textIsDemo", Label("Demo", screen, "Demo", 20, -660).gameObject);
        Button("Folder", screen, 930, -660, main, "OpenMain", 2, "Folder");
    }

    static void BuildLocation(MainLocation dialogues, Main main) {
        var screen = dialogues.transform;
        Set(dialogues, "main", main);
        var locations = Make("Locations", screen, 0, 0, 1280, 30);
        // 21 buttons 60 apart: L0 to L19 call OpenLocation with i and read i + 1, so L4 calls
        // OpenLocation(4) and reads 5; L20, at x 1200, calls OpenLocation(100) and reads 100.
        Set(dialogues, "buttonsLocation", Enumerable.Range(0, 21).Select(i =>
            Button("L" + i, locations.transform, i * 60, 0, dialogues, "OpenLocation", i < 20 ? i : 100, i < 20 ? (i + 1).ToString() : "100").gameObject).ToArray());
        Set(dialogues, "spriteButtonLocationOff", Art("LocationOff"));
        Set(dialogues, "spriteButtonLocationOn", Art("LocationOn"));
        Set(dialogues, "icons", new[] { Art("EditOff"), Art("EditOn"), Art("Copy"), Art("Move") });
        var tools = Make("Tools", screen, 900, -32);
        string[] toolMethods = { "ButtonOrder", "ButtonOtherSounds", "ButtonEditText", "ButtonLookSound", "ButtonTypeAddFile" };
        string[] toolHelpers = { "Play in order", "Other sounds", "Edit text", "Follow the playing line", "Copy or move added files" };
        // Tool0 to Tool4, 45 apart, pair toolMethods[i] with toolHelpers[i]; having no label, each
        // gets an Icon named after it.
        Set(dialogues, "buttons", Enumerable.Range(0, 5).Select(i => Button("Tool" + i, tools.transform, i * 45, 0, dialogues, toolMethods[i], helper: toolHelpers[i])).ToArray());
        var player = Make("Player", screen, 0, -670, 1280, 50);
        Set(dialogues, "soundSlider", Make("Slider", player.transform, 300, 0, 600, 20).AddComponent<Slider>());
        Set(dialogues, "textIndexSound", Label("Index", player.transform, "---", 0, 0));
        // Play and Pause are stored as their Image components.
        Set(dialogues, "buttonPlay", Button("Play", player.transform, 100, 0, dialogues, "ButtonPlay", helper: "Play").GetComponent<Image>());
        Set(dialogues, "buttonPause", Button("Pause", player.transform, 145, 0, dialogues, "ButtonPause", helper: "Pause").GetComponent<Image>());
        Button("Stop", player.transform, 190, 0, dialogues, "ButtonStop", helper: "Stop");
        Button("Show", player.transform, 235, 0, dialogues, "ButtonShowCase", helper: "Show the playing line");
        Set(dialogues, "textNoteLocationCount", Label("NoteCount", screen, "", 1100, -32));
        Set(dialogues, "objectEditText", Label("EditText", screen, "Editing text", 600, -32).gameObject);
        // Found by name under the screen and hidden after being stored.
        dialogues.transform.Find("EditText").gameObject.SetActive(false);
        Set(dialogues, "colorsPerson", new[] {
            new Color(1, 0.5f, 0.8f), new Color(0.7f, 0.7f, 0.7f), new Color(1, 0.8f, 0.4f), new Color(0.4f, 0.6f, 1), new Color(0.6f, 0.3f, 0.3f), new Color(0.9f, 0.9f, 0.3f),
            new Color(0.6f, 1, 1), new Color(0.8f, 0.6f, 1), new Color(0.5f, 1, 0.5f), new Color(1, 0.6f, 0.2f), new Color(0.3f, 0.9f, 0.7f) });
        // Sprites named after the speakers, index for index.
        Set(dialogues, "iconsWho", speakers.Select(Art).ToArray());

        // The dialogue panel: the content's rows fall at world y 595, 560, ... so the first ones are shown.
        var panel = Make("Dialogues", screen, 0, -32, 0, -114);
        Set(dialogues, "rectPanelDialogues", panel.transform);
        // The viewport sits at y -88 inside the panel; Content is 1000 wide with zero height.
        var content = Make("Content", Make("Viewport", panel.transform, 0, -88).transform, 0, 0, 1000, 0);
        Set(dialogues, "contentSoundCases", content.transform);
        // This row template stays active inside Content at y -5, with a grey image.
        var row = Make("Row", content.transform, 0, -5, 1000, 30);
        row.AddComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        var caseSound = row.AddComponent<Location_CaseSound>();
        Set(caseSound, "textIndex", Label("Index", row.transform, ""));
        Set(caseSound, "textDialogue", Label("Dialogue", row.transform, "", 40));
        // The edit field starts hidden at the dialogue text's x, 40.
        var input = Make("Input", row.transform, 40, 0, 700, 30, false);
        Set(caseSound, "inputText", input.AddComponent<InputField>());
        Set(caseSound, "textDialogueInput", Label("Text", input.transform, ""));
        Set(caseSound, "imageNote", Picture("NoteMark", row.transform, "NoteMark"));
        // Starts on the SoundNotExist sprite, which is reused for spriteSoundNotExist.
        var play = Picture("Play", row.transform, "SoundNotExist", 750);
        play.gameObject.AddComponent<Location_CaseSound_Sound>();
        Set(caseSound, "buttonPlay", play);
        // The listener targets this row's own component, so each copy of the row calls its own
        // copy.
        Set(caseSound, "buttonNote", Button("Note", row.transform, 800, 0, caseSound, "ClickNote", helper: "Note"));
        // The name has a space, so a command must quote any path through it.
        Set(caseSound, "buttonReplace", Button("Button Replace", row.transform, 850, 0, caseSound, "ClickReplaceSound", helper: "Replace"));
        // playSoundAmount is assigned directly instead of through Set.
        caseSound.playSoundAmount = Picture("Progress", row.transform, "Progress", 0, -28);
        Set(caseSound, "spriteSoundExist", Art("SoundExist"));
        Set(caseSound, "spriteSoundNotExist", play.sprite);
        Set(caseSound, "spriteSoundReplaceNormal", Art("ReplaceNormal"));
        Set(caseSound, "spriteSoundReplaceThere", Art("ReplaceThere"));
        Set(dialogues, "prefabSoundCase", row);
        // The speaker frame lies inside Content, left of the rows at x -40, hidden, on the mita
        // sprite.
        Set(dialogues, "frameWho", Picture("Who", content.transform, "mita", -40, 0, false).transform);

        // The other-sounds panel, beside the narrowed dialogue panel.
        var otherPanel = Make("OtherSounds", screen, 0, -120, 200, 500, false);
        Set(dialogues, "rectPanelOtherSounds", otherPanel.transform);
        var otherContent = Make("Content", otherPanel.transform, 0, 0, 200, 0);
        // Unlike the dialogue row, this template starts inactive.
        var otherRow = Make("Row", otherContent.transform, 0, -5, 200, 30, false);
        otherRow.AddComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        var caseOther = otherRow.AddComponent<Location_CaseSoundOther>();
        Set(caseOther, "text", Label("Text", otherRow.transform, ""));
        Set(caseOther, "imageNote", Picture("NoteMark", otherRow.transform, "NoteMark"));
        Set(caseOther, "playSoundAmount", Picture("Progress", otherRow.transform, "Progress", 0, -28));
        Set(caseOther, "buttonReplace", Button("Replace", otherRow.transform, 150, 0, caseOther, "ClickReplaceSound", helper: "Replace"));
        Set(dialogues, "prefabSoundOtherCase", otherRow);

        // A hidden bar with only a Cancel button, which calls ReplaceSoundCancel.
        var replace = Make("ReplaceSound", screen, 500, -640, 300, 30, false);
        Button("Cancel", replace.transform, 0, 0, dialogues, "ReplaceSoundCancel", label: "Cancel");
        Button("Back", screen, 1180, -670, main, "OpenMain", 0, "Back");
    }

    /// <summary>One button for each file-browser sample component, named after it, with its output.</summary>
    public static GameObject BuildSample() {
        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        // Five samples, one row each, 60 apart: index 2 sits at y -140.
        var types = new[] { typeof(CanvasSampleOpenFileText), typeof(CanvasSampleOpenFileTextMultiple), typeof(CanvasSampleOpenFileImage), typeof(CanvasSampleSaveFileText), typeof(CanvasSampleSaveFileImage) };
        for (int i = 0; i < types.Length; i++) {
            var g = Make(types[i].Name, canvas.transform, 20, -20 - i * 60, 300, 40);
            g.AddComponent<Image>();
            // A UnityEngine.UI Button, whose onClick is what Program's click invokes.
            g.AddComponent<Button>();
            // The type is known only at run time, so AddComponent<T> is built by reflection; this
            // needs GameObject to have just one public method named AddComponent.
            var sample = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(types[i]).Invoke(g, null);
            var output = Make("Output", g.transform, 320, 0, 600, 40);
            // The image-opening sample gets a RawImage as output and the others a Text; Set writes
            // the field named output whatever its access.
            Set(sample, "output", types[i] == typeof(CanvasSampleOpenFileImage) ? (object)output.AddComponent<RawImage>() : output.AddComponent<Text>());
        }
        return canvas;
    }
}
