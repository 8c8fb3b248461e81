/*
 * Drives one row for a named sound file, a lighter form of the dialogue-line row. Its record lives
 * in Main.caseOtherMemory and is found by the file name with ".ogg" added. Clicking the row plays
 * the file through MainLocation, passing the row along. The replace button marks the record before
 * asking MainLocation to replace the file. There is no note button, and the marker shows only a
 * pending replacement while replace mode is on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Location_CaseSoundOther : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    private MainLocation main;
    [HideInInspector]
    public string nameFile;

    [Header("Интерфейс")]
    [SerializeField]
    private Text text;
    [SerializeField]
    private Image imageNote, playSoundAmount; // если это не случай, то изображение не включаемо
    [SerializeField]
    private Interface_Button buttonReplace;

    private float timeAnimationBlink;

    public void StartComponent(MainLocation _main, string _nameFile) {
        timeAnimationBlink = 1f;
        main = _main;
        text.text = _nameFile;
        // The label shows the bare name, while the stored key gets the ".ogg" extension used for
        // lookups and playback.
        nameFile = _nameFile + ".ogg";
        playSoundAmount.gameObject.SetActive(false);
    }

    private void Update() {
        // анимация мигания после окончания озвучки
        if (timeAnimationBlink < 1f) {
            timeAnimationBlink += Time.deltaTime;
            if (timeAnimationBlink >= 1f) {
                timeAnimationBlink = 1f;
            }
            GetComponent<Image>().color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 1f), new Color(0.6f, 1f, 0f, 1), Main.animationCurves[0].Evaluate(timeAnimationBlink));
        }
    }

    public void InterfaceUpdate() {
        // In replace mode the marker turns on for a row with a replace flag and is otherwise left
        // unchanged; outside that mode the marker is hidden and any flag is cleared, so a flag
        // does not outlast replace mode.
        if (Main.replaceSound == true) {
            buttonReplace.gameObject.SetActive(false);
            int c = Main.GetCaseOther(nameFile);
            if (c != -1) {
                if (Main.caseOtherMemory[c].noteReplace == true) {
                    imageNote.enabled = true;
                }
            }
        } else {
            buttonReplace.gameObject.SetActive(true);
            imageNote.enabled = false;
            int c = Main.GetCaseOther(nameFile);
            if (c != -1) {
                if (Main.caseOtherMemory[c].noteReplace == true) { // если звук был заменён
                                                                 // если была включена новоя функция - замена звука - выключить её
                    Main.caseOtherMemory[c].noteReplace = false;
                }
            }
        }
    }

    public void SetAmountPlay(float _progress) { // Вызывается в MainLocation
        if (_progress >= 1f) {
            playSoundAmount.gameObject.SetActive(false); // если прогресс полный - скрыть
        } else {
            playSoundAmount.gameObject.SetActive(true); // если нет - показать
        }
        playSoundAmount.fillAmount = _progress; // установить прогресс
    }

    public void AnimationBlink() { // Вызывается в MainLocation
        timeAnimationBlink = 0f;
    }
    public void AnimationBlinkStop() { // Вызывается в MainLocation
        timeAnimationBlink = 1f;
        GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        // Hover highlighting applies only when no blink is running, so it cannot interrupt the
        // green fade.
        if (timeAnimationBlink == 1f) {
            GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        if (timeAnimationBlink == 1f) {
            GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        ClickPlay();
    }


    public void ClickPlay() {
        // In replace mode clicks do nothing; otherwise playback starts with an empty progress bar
        // and the blink begins.
        if (Main.replaceSound == false) {
            // если замена звука не включена
            main.PlayOtherSound(nameFile, this);
            SetAmountPlay(0);
            AnimationBlink();
        }
    }

    public void ClickReplaceSound() {
        int c = Main.GetCaseOther(nameFile);
        if (c == -1) {
            // CaseOtherAdd returns the new record's index, so no second lookup is needed.
            c = Main.CaseOtherAdd(nameFile);
            Main.caseOtherMemory[c].noteReplace = true;
        } else {
            Main.caseOtherMemory[c].noteReplace = true;
        }

        // Passes -1 where the dialogue row passes its line index.
        main.ReplaceSound(nameFile, -1);
    }
}
