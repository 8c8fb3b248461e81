using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Ookii.Dialogs;
using Microsoft.Win32;

/// <summary>
/// Holds the target component and the method names to call; the inspector buttons call ButtonApply
/// or ButtonCancel.
/// </summary>
public class EnterNameLocation : MonoBehaviour {
    [SerializeField] InputField inputText;
    Component cmp;
    string functionName;
    string functionCancel;

    public void OpenComponent (Component _component, string _function, string _functionCancel) {
        cmp = _component;
        functionName = _function;
        functionCancel = _functionCancel;
        Open();
    }
    public void OpenComponent (Component _component, string _function) {
        cmp = _component;
        functionName = _function;
        Open();
    }
    void Open () {
        gameObject.SetActive(true);
    }
    public void ButtonApply () {
        // Text of two characters or fewer is ignored and the dialog stays open. Otherwise the text
        // is sent as the only argument and the field is cleared for the next use.
        if (inputText.text.Length > 2){
            cmp.SendMessage(functionName, inputText.text);
            gameObject.SetActive(false);
            inputText.text = "";
        }
    }
    public void ButtonCancel () {
        gameObject.SetActive(false);
        // The cancel method is sent with no argument, and only when a name is stored.
        if (functionCancel != null){
            cmp.SendMessage(functionCancel);
        }
    }
}
public class OpenmainLocation : MonoBehaviour {
    [SerializeField] Main main;
    [SerializeField] AnimationCurve animationImage;
    [SerializeField] Image imageHint;
    [SerializeField] RectTransform buttonOpen;
    [SerializeField] RectTransform buttonCancel;
    float timeAnimationHint;
    /// <summary>
    /// true hides cancel and centres the open button at x 0; false shows both buttons, with open
    /// shifted to x 52.
    /// </summary>
    public void StartLocation(bool _needFolder) {
        if (_needFolder){
            buttonOpen.gameObject.SetActive(true);
            buttonCancel.gameObject.SetActive(false);
            buttonOpen.anchoredPosition = new Vector2(0, 38);
        }else{
            buttonOpen.gameObject.SetActive(true);
            buttonCancel.gameObject.SetActive(true);
            buttonOpen.anchoredPosition = new Vector2(52, 38);
        }
        gameObject.SetActive(true);
    }
    void Update () {
        // Time advances 2 per second and wraps at 1, so the curve driving the hint's alpha repeats
        // every half second.
        timeAnimationHint += Time.deltaTime * 2f;
        if (timeAnimationHint > 1){
            timeAnimationHint = 0;
        }
        imageHint.color = new Color(1, 1, 1, animationImage.Evaluate(timeAnimationHint));
    }
    public void Cancel () {
        main.OpenMain(0);
    }
    public void Open () {
        // Backslashes become forward slashes, and a trailing slash is added so file names can be
        // appended. The path goes to "MainFolder" for LoadData on the next launch. Start then sees
        // a non-empty path and opens the voice panel.
        var paths = SFB.StandaloneFileBrowser.OpenFolderPanel("Open Data", "", false);
        if (paths != null && paths.Length > 0){
            if (Directory.Exists(paths[0].Replace("\\", "/") + "/LanguagesVoice")){
                Main.mainPathData = paths[0].Replace("\\", "/") + "/";
                if (File.Exists(Main.mainPathData + "Version.txt") && Main.mainPathData.ToLower().Contains("demo")){
                    Main.isDemo = true;
                    Debug.Log("IsDemo.");
                }
                using (StreamWriter outputFile = new StreamWriter("MainFolder")){
                    outputFile.WriteLine(Main.mainPathData);
                }
                main.Start();
                gameObject.SetActive(false);
            }else{
                Main.Error("Incorrect folder.");
            }
        }
    }
}
//---------------------------------------------------------
public class FileDragAndDrop : MonoBehaviour {
    [SerializeField] MainLocation locationDialogue;
 
    /// <summary>
    /// The hook is installed while the component is enabled and removed on disable, with the
    /// handler added and removed to match.
    /// </summary>
    private void OnEnable() {
        B83.Win32.UnityDragAndDropHook.InstallHook();
        B83.Win32.UnityDragAndDropHook.OnDroppedFiles += OnFiles;
    }
    private void OnDisable() {
        B83.Win32.UnityDragAndDropHook.UninstallHook();
        B83.Win32.UnityDragAndDropHook.OnDroppedFiles -= OnFiles;
    }
    /// <summary>
    /// Only the first dropped file counts, and it passes if its name contains ".ogg" in any case.
    /// Screen.height - y flips y into Unity screen space, where y grows upward.
    /// </summary>
    private void OnFiles(List<string> aFiles, B83.Win32.POINT aPos) {
        if (aFiles != null && aFiles.Count > 0){
            if (aFiles[0].ToLower().Contains(".ogg")){
                locationDialogue.DragDrop(aFiles[0], new Vector2(aPos.x, Screen.height - aPos.y));
            }else{
                Main.Error("Need: *.Ogg");
            }
        }else{
            Main.Error("Error.");
        }
    }
}
/// <summary>
/// A click opens a .png file panel, turns the path into a file URI for WWW, waits for the load,
/// then assigns the texture.
/// </summary>
[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileImage : MonoBehaviour, IPointerDownHandler
{
    public RawImage output;
 
    public void OnPointerDown(PointerEventData eventData)
    {
    }
 
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
 
    private void OnClick()
    {
        var paths = SFB.StandaloneFileBrowser.OpenFilePanel("Title", "", ".png", false);
        if (paths.Length > 0) {
            StartCoroutine(OutputRoutine(new System.Uri(paths[0]).AbsoluteUri));
        }
    }
 
    private IEnumerator OutputRoutine(string url)
    {
        var loader = new WWW(url);
        yield return loader;
        output.texture = loader.texture;
        loader.Dispose();
    }
}
/// <summary>
/// Same flow as the image button, but filtered to txt, and the loaded text goes into a Text.
/// </summary>
[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileText : MonoBehaviour, IPointerDownHandler
{
    public Text output;
 
    public void OnPointerDown(PointerEventData eventData)
    {
    }
 
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
 
    private void OnClick()
    {
        var paths = SFB.StandaloneFileBrowser.OpenFilePanel("Title", "", "txt", false);
        if (paths.Length > 0) {
            StartCoroutine(OutputRoutine(new System.Uri(paths[0]).AbsoluteUri));
        }
    }
 
    private IEnumerator OutputRoutine(string url)
    {
        var loader = new WWW(url);
        yield return loader;
        output.text = loader.text;
        loader.Dispose();
    }
}
