/*
 * Handles a press on a dialogue row that has no voice file: it opens a file dialog limited to .ogg
 * and passes the first chosen path to the parent row's SoundNewLoad.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Location_CaseSound_Sound : MonoBehaviour, IPointerDownHandler
{
    private Location_CaseSound caseMain;

    private void Start() {
        // The parent object must hold a Location_CaseSound.
        caseMain = transform.parent.GetComponent<Location_CaseSound>();
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (caseMain.soundExists == false) {
            var paths = SFB.StandaloneFileBrowser.OpenFilePanel("Open file", "", extensions, false);
            if (paths != null && paths.Length > 0) {
                caseMain.SoundNewLoad(paths[0]);
            }
            Main.eventDataStopDrag = 0.1f;
        }
    }

    private readonly SFB.ExtensionFilter[] extensions = new[] {
     new SFB.ExtensionFilter("Sound void", new string[] {"ogg" }),
    };
}
