/*
 * Lets the user pick several files through the standalone file browser when the attached button is
 * clicked, and turns each chosen path into a file URI. A coroutine then loads the files one after
 * another and shows their texts joined end to end, with no separator, in the output Text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;

[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileTextMultiple : MonoBehaviour, IPointerDownHandler {
    public Text output;

    public void OnPointerDown(PointerEventData eventData) { }

    void Start() {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    private void OnClick() {
        var paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", "", true);
        if (paths.Length > 0) {
            var urlArr = new List<string>(paths.Length);
            for (int p = 0; p < paths.Length; p++) {
                urlArr.Add(new System.Uri(paths[p]).AbsoluteUri);
            }

            StartCoroutine(OutputRoutine(urlArr.ToArray()));
        }
    }

    private IEnumerator OutputRoutine(string[] urlArr) {
        var outputText = "";
        for (int i = 0; i < urlArr.Length; ++i) {
            var loader = new WWW(urlArr[i]);
            yield return loader;
            outputText += loader.text;
            loader.Dispose();
        }

        output.text = outputText;
    }
}
