/*
 * Acts as the scene's central hub: Awake copies inspector references into static fields so any
 * component can call the static helpers here, then loads saved case entries from the "Note" file
 * and the data folder path from the "MainFolder" file. Start either asks for a data folder or
 * opens the voice panel. Case entries live in two static lists keyed by location name and index,
 * or by file name. Update prunes and rewrites the saved entries every 15 seconds, and OnGUI keeps
 * a tooltip panel next to the mouse.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Main : MonoBehaviour {
    /// <summary>
    /// Root data folder; empty until LoadData or the folder picker sets it. Start uses emptiness to
    /// decide whether to ask for a folder, and file names such as "Version.txt" are appended to it
    /// directly, so it must end with a slash.
    /// </summary>
    public static string mainPathData;
    public static string nameFolderVoice;
    public static string nameFolderLanguage;
    [Header ("Озвучка")]
    [SerializeField] MainVoice mainVoice;
    [Header ("Локации")]
    [SerializeField] MainLocation mainDialogues;
    [Header ("Папка")]
    [SerializeField] OpenmainLocation mainFolder;
    [Header("Интерфейс")]
    [SerializeField] Text helperText;
    [SerializeField] Sprite helperSpriteRight;
    [SerializeField] Sprite helperSpriteLeft;
    [SerializeField] Sprite exampleButtonOff;
    [SerializeField] Sprite exampleButtonOn;
    [SerializeField] GameObject error;
    [SerializeField] Text textMainFolder;
    [SerializeField] EnterNameLocation inputObjectText;
    [Header ("Анимации")]
    [SerializeField] AnimationCurve[] animations;
    public static int location;
    public static AudioSource audioSourceMain;
    /// <summary>
    /// Tooltip text; OnGUI shows the tooltip panel while this is non-null and hides it when it is
    /// null.
    /// </summary>
    public static string helper;
    public static bool replaceSound;
    /// <summary>
    /// Entries keyed by location name and index. Only this list is written to the "Note" file, and
    /// ClearSave drops entries that have neither flag set.
    /// </summary>
    public static List<CaseMemory> caseMemory;
    /// <summary>
    /// Entries keyed by file name only; SaveData never writes this list, so it lasts only for the
    /// session.
    /// </summary>
    public static List<CaseMemory> caseOtherMemory;
    public static AnimationCurve[] animationCurves;
    public static GameObject objectError;
    /// <summary>
    /// While eventDataStopDrag is positive, Update clears pointerDrag on this event every frame, so
    /// it must be assigned before the countdown is set.
    /// </summary>
    public static PointerEventData eventData;
    public static float eventDataStopDrag;
    bool helperLeft;
    List<GameObject> objectsError;
    /// <summary>
    /// Seconds since the last ClearSave; ClearSave resets it itself.
    /// </summary>
    float timeClear;
    public static bool isDemo;
    public static int countLocationNote;
    public static Sprite buttonOn;
    public static Sprite buttonOff;
    public static EnterNameLocation inputText;

    /// <summary>
    /// Statics are filled here, before Start, so the static helpers (Error, ButtonPose, InputText,
    /// SoundEnter) work from other components. LoadData runs last because CaseAdd needs caseMemory
    /// to exist.
    /// </summary>
    void Awake () {
        mainPathData = "";
        buttonOn = exampleButtonOn;
        buttonOff = exampleButtonOff;
        animationCurves = animations;
        objectError = error;
        location = -1;
        caseMemory = new List<CaseMemory>();
        caseOtherMemory = new List<CaseMemory>();
        inputText = inputObjectText;
        audioSourceMain = GetComponent<AudioSource>();
        helper = null;

        LoadData();
    }
    /// <summary>
    /// Public because OpenmainLocation.Open calls it again once a folder is chosen. With no folder,
    /// only the picker opens, without its cancel button; otherwise the voice panel (index 0) opens
    /// and the path is shown.
    /// </summary>
    public void Start () {
        if (mainPathData == ""){
            mainFolder.StartLocation(_needFolder: true);
        }else{
            OpenMain(0);
            textMainFolder.text = mainPathData;
        }
    }
    void Update () {
        timeClear += Time.deltaTime;
        // Every 15 seconds of frame time, unflagged entries are pruned and the file is rewritten.
        if (timeClear > 15){
            timeClear = 0;
            ClearSave();
        }
        // Pressing S while F is held forces the same prune and save, and shows a "Save" message.
        if (Input.GetKeyDown(KeyCode.S) && Input.GetKey(KeyCode.F)){
            timeClear = 0;
            ClearSave();
            Error("Save");
        }
        if (eventDataStopDrag > 0){
            eventDataStopDrag -= Time.deltaTime;
            eventData.pointerDrag = null;
        }
    }
    /// <summary>
    /// x selects the panel: 0 voice, 1 dialogues, 2 folder picker with cancel. Each panel's Open
    /// gets true only when it is selected, so another value such as 3 closes all three.
    /// </summary>
    public void OpenMain (int x) {
        mainVoice.Open(x == 0);
        mainDialogues.Open(x == 1);
        if (x == 2){
            mainFolder.StartLocation(_needFolder: false);
        }else{
            mainFolder.gameObject.SetActive(false);
        }
    }
    public static void SoundEnter () {
        // Each call picks a new pitch between 1.5 and 1.8 before playing the clip on this object's
        // AudioSource.
        audioSourceMain.pitch = UnityEngine.Random.Range(1.5f, 1.8f);
        audioSourceMain.Play();
    }
    public static void Helper (string _text) {
        helper = _text;
    }
    public static void Error(string _text){
        // Clones the error template under the template's own parent and hands it the message;
        // objectError must already be set by Awake.
        Instantiate(objectError, objectError.transform.parent).GetComponent<Interface_Error>().StartComponent(_text);
    }
    /// <summary>
    /// The dialog later calls these methods on _component by name through SendMessage.
    /// </summary>
    public static void InputText (Component _component, string _functionName, string _functionCancel) {
        inputText.OpenComponent(_component, _functionName, _functionCancel);
    }
    public static void InputText (Component _component, string _functionName) {
        inputText.OpenComponent(_component, _functionName);
    }
    /// <summary>
    /// Destroyed messages compare equal to null in Unity and are removed first, with the index
    /// stepped back after each RemoveAt so the next element is not skipped. MoveUp is then called
    /// on each remaining message before the new one is registered.
    /// </summary>
    public void InstantiateError (GameObject _object) {
        if (objectsError == null){
            objectsError = new List<GameObject>();
        }else{
            if (objectsError.Count > 0){
                for (int a = 0; a < objectsError.Count; a++){
                    if (objectsError[a] == null){
                        objectsError.RemoveAt(a);
                        a--;
                    }
                }
            }
        }
        if (objectsError.Count > 0){
            for (int a = 0; a < objectsError.Count; a++){
                if (objectsError[a] != null){
                    objectsError[a].GetComponent<Interface_Error>().MoveUp();
                }
            }
        }
        objectsError.Add(_object);
    }
    /// <summary>
    /// Swaps sprite and tint, and colours the first child's Text or Image black when on and white
    /// when off. The button needs at least one child, because GetChild(0) throws otherwise.
    /// </summary>
    public static void ButtonPose (Interface_Button _button, bool _pose) {
        if (_pose){
            _button.GetComponent<Image>().sprite = buttonOn;
            _button.ColorChange(new Color(0.6f, 1, 0, 1));
            if (_button.transform.GetChild(0).GetComponent<Text>() != null){
                _button.transform.GetChild(0).GetComponent<Text>().color = new Color(0, 0, 0, 1);
            }
            if (_button.transform.GetChild(0).GetComponent<Image>() != null){
                _button.transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 1);
            }
        }else{
            _button.GetComponent<Image>().sprite = buttonOff;
            _button.ColorChange(new Color(0.5f, 0.5f, 0.5f, 1));
            if (_button.transform.GetChild(0).GetComponent<Text>() != null){
                _button.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 1);
            }
            if (_button.transform.GetChild(0).GetComponent<Image>() != null){
                _button.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
        }
    }
    /// <summary>
    /// Appends without checking for duplicates; GetCase returns the first match, so a later
    /// duplicate is never found.
    /// </summary>
    public static void CaseAdd (string _nameLocation, int _index) {
        CaseMemory data = new CaseMemory();
        data.nameLocation = _nameLocation;
        data.index = _index;
        caseMemory.Add(data);
    }
    /// <summary>
    /// Linear search; returns -1 when no entry matches both name and index.
    /// </summary>
    public static int GetCase (string _nameLocation, int _index) {
        int getCase = -1;
        for (int a = 0; a < caseMemory.Count; a++){
            if (caseMemory[a].nameLocation == _nameLocation && caseMemory[a].index == _index){
                getCase = a;
                break;
            }
        }
        return getCase;
    }
    /// <summary>
    /// Returns the new entry's position, Count - 1, so the first entry on an empty list gets 0.
    /// Removing an earlier entry shifts that position.
    /// </summary>
    public static int CaseOtherAdd (string _nameFile) {
        CaseMemory data = new CaseMemory();
        data.nameLocation = _nameFile;
        caseOtherMemory.Add(data);
        return caseOtherMemory.Count - 1;
    }
    public static int GetCaseOther (string _nameFile) {
        int getCase = -1;
        for (int a = 0; a < caseOtherMemory.Count; a++){
            if (caseOtherMemory[a].nameLocation == _nameFile){
                getCase = a;
                break;
            }
        }
        return getCase;
    }
    /// <summary>
    /// Removes only the first entry with that file name.
    /// </summary>
    public static void CaseOtherRemove (string _nameFile) {
        if (caseOtherMemory.Count > 0){
            for (int x = 0; x < caseOtherMemory.Count; x++){
                if (caseOtherMemory[x].nameLocation == _nameFile){
                    caseOtherMemory.RemoveAt(x);
                    break;
                }
            }
        }
    }
    void OnGUI () {
        // The panel is rebuilt only when the text changes. Width is 10 plus 10 per character, so
        // "Save" gives 50 by 20.
        if (helperText.text != helper){
            if (helper != null){
                helperText.transform.parent.gameObject.SetActive(true);
                helperText.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(10 + helper.Length * 10, 20);
                helperText.text = helper;
            }else{
                helperText.transform.parent.gameObject.SetActive(false);
                helperText.text = "";
            }
        }
        if (helper != null){
            // Event mouse y grows downward, so it is negated for anchoredPosition. If the panel
            // would pass the right screen edge, it shifts left by its own width and switches
            // sprite; helperLeft keeps the sprite from being reassigned on every call.
            Vector2 _position = Event.current.mousePosition;
            if (_position.x + helperText.transform.parent.GetComponent<RectTransform>().sizeDelta.x > Screen.width){
                _position = new Vector2(_position.x - helperText.transform.parent.GetComponent<RectTransform>().sizeDelta.x, _position.y);
                if (!helperLeft){
                    helperText.transform.parent.GetComponent<Image>().sprite = helperSpriteLeft;
                    helperLeft = true;
                }
            }else{
                if (helperLeft){
                    helperText.transform.parent.GetComponent<Image>().sprite = helperSpriteRight;
                    helperLeft = false;
                }
            }
            helperText.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(_position.x, -_position.y);
        }
    }
    /// <summary>
    /// Keeps only entries with note or noteReplace set; the index is decremented after each removal
    /// so the next element is not skipped.
    /// </summary>
    public void ClearSave () {
        timeClear = 0;
        if (caseMemory.Count > 0){
            for (int a = 0; a < caseMemory.Count; a++){
                if (!caseMemory[a].note && !caseMemory[a].noteReplace){
                    caseMemory.RemoveAt(a);
                    a--;
                }
            }
        }
        if (caseOtherMemory.Count > 0){
            for (int a = 0; a < caseOtherMemory.Count; a++){
                if (!caseOtherMemory[a].note && !caseOtherMemory[a].noteReplace){
                    caseOtherMemory.RemoveAt(a);
                    a--;
                }
            }
        }
        SaveData();
    }
    /// <summary>
    /// Writes three lines per entry: name, index and note as "True" or "False". noteReplace is not
    /// stored. For example, ("Loc", 3, true) becomes "Loc\n3\nTrue". An empty list deletes the file
    /// instead. "Note" is relative to the working directory.
    /// </summary>
    public void SaveData () {
        string txt = "";
        if (caseMemory.Count > 0){
            for (int a = 0; a < caseMemory.Count; a++){
                if (a == 0){
                    txt = caseMemory[a].nameLocation;
                }else{
                    txt += "\n" + caseMemory[a].nameLocation;
                }
                txt += "\n" + caseMemory[a].index.ToString();
                txt += "\n" + caseMemory[a].note.ToString();
            }
            using (StreamWriter outputFile = new StreamWriter("Note")){
                outputFile.WriteLine(txt);
            }
        }else{
            if (File.Exists("Note")){
                File.Delete("Note");
            }
        }
    }
    /// <summary>
    /// Reads the triples back in order; only the literal "True" sets note, so noteReplace is always
    /// false after loading. The first line of "MainFolder" is used only if that directory exists.
    /// Demo mode needs "Version.txt" in the folder and "demo" anywhere in the path, in any case.
    /// </summary>
    public static void LoadData () {
        string[] data = new string[0];
        if (File.Exists("Note")){
            data = File.ReadAllLines("Note");
        }
        for (int a = 0; a < data.Length; a+= 3){
            CaseAdd(data[a], Convert.ToInt32(data[a + 1]));
            if (data[a + 2] == "True"){
                caseMemory[caseMemory.Count - 1].note = true;
            }
        }
        if (File.Exists("MainFolder")){
            data = File.ReadAllLines("MainFolder");
            if (Directory.Exists(data[0])){
                mainPathData = data[0];
            }
            if (File.Exists(mainPathData + "Version.txt") && File.ReadAllLines("MainFolder")[0].ToLower().Contains("demo")){
                isDemo = true;
                Debug.Log("IsDemo.");
            }
        }
    }
    void OnApplicationQuit () {
        SaveData();
    }
}
/// <summary>
/// note is persisted across runs; noteReplace exists only in memory but still protects an entry
/// from ClearSave.
/// </summary>
[System.Serializable] public class CaseMemory {
    public string nameLocation;
    public int index;
    public bool note;
    public bool noteReplace;
}
