/*
 * Builds a 100 by 100 solid red PNG once in Awake, keeps only its encoded bytes and destroys the
 * texture. Clicking the attached button opens a save dialog suggesting sample.png, and the same
 * bytes are written to the chosen path.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;
using System.IO;

[RequireComponent(typeof(Button))]
public class CanvasSampleSaveFileImage : MonoBehaviour, IPointerDownHandler {
    public Text output;

    private byte[] _textureBytes;

    void Awake() {
        var w = 100;
        var h = 100;
        Texture2D tex = new Texture2D(w, h, TextureFormat.RGB24, false);
        // Fill texture with red
        for (var x = 0; x < w; x++) {
            for (var y = 0; y < h; y++) {
                tex.SetPixel(x, y, Color.red);
            }
        }
        tex.Apply();

        _textureBytes = tex.EncodeToPNG();
        Object.Destroy(tex);
    }

    public void OnPointerDown(PointerEventData eventData) { }

    void Start() {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    public void OnClick() {
        var path = StandaloneFileBrowser.SaveFilePanel("Title", "", "sample", "png");
        // Nothing is written when the dialog returns a null or empty path.
        if (!string.IsNullOrEmpty(path)) {
            File.WriteAllBytes(path, _textureBytes);
        }
    }
}
