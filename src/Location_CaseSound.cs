/*
 * Drives one row in a location's list of dialogue lines. StartComponent fills in the row's index,
 * text, color and height. InterfaceUpdate refreshes its buttons and marker from the voice file on
 * disk, the replace and edit modes, and the line's record in Main.caseMemory found through
 * Main.GetCase. Clicking the row plays the line through MainLocation, while the note and replace
 * buttons create or change the record and then refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;

public class Location_CaseSound : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    [HideInInspector]
    public RectTransform rectMe;
    [HideInInspector]
    public MainLocation main;
    [HideInInspector]
    public int index;
    private int indexCase; // список главных случаев

    private string nameLocation;

    private string who;
    private string commentOriginal;
    [HideInInspector]
    public bool soundExists; // находится ли звук в папке

    [Header("Интерфейс")]
    [SerializeField]
    private Text textIndex;
    [SerializeField]
    private Text textDialogue, textDialogueInput;
    [SerializeField]
    private Image imageNote; // если это не случай, то изображение не включаемо
    [SerializeField]
    private Image buttonPlay; // сама кнопка
    private Image iconButtonReplace; // иконка кнопки, меняется в зависимости какое событие происходит
    [SerializeField]
    private Interface_Button buttonNote, buttonReplace;
    public Image playSoundAmount;

    [Header("Иконки")]
    [SerializeField]
    private Sprite spriteSoundExist;
    [SerializeField]
    private Sprite spriteSoundNotExist, spriteSoundReplaceNormal, spriteSoundReplaceThere;

    [Header("Редактирование")]
    [SerializeField]
    private InputField inputText;

    private float timeAnimationBlink;

    /// <summary>
    /// timeAnimationBlink runs from 0 to 1 over one second, and 1 means idle; meanwhile the row
    /// color is eased from grey to green along Main.animationCurves[0].
    /// </summary>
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

    /// <summary>
    /// Only stores data and sets the row's vertical position; the buttons and marker stay unset
    /// until InterfaceUpdate is called.
    /// </summary>
    public void StartComponent(MainLocation _main, string _nameLocation, int _yPos, int _index, int _indexCase, string _dialogue, string _commentOriginal, string _who, Color _color) {
        timeAnimationBlink = 1f;
        who = _who;
        main = _main;
        index = _index;
        indexCase = _indexCase;
        nameLocation = _nameLocation;
        commentOriginal = _commentOriginal;
        rectMe = GetComponent<RectTransform>();
        rectMe.anchoredPosition = new Vector2(rectMe.anchoredPosition.x, _yPos);
        textIndex.text = index + "";
        textDialogue.text = _dialogue + "";
        textDialogue.color = _color;
        textDialogueInput.color = _color;
    }

    public void InterfaceUpdate() {
        if (iconButtonReplace == null) {
            iconButtonReplace = transform.Find("Button Replace/Icon").GetComponent<Image>();
        }
        // For example, location 3 and index 12 look for "LocationDialogue Location3/12.ogg" inside
        // the voice folder named by Main.nameFolderVoice.
        soundExists = File.Exists(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location + "/" + index + ".ogg");
        // какая иконка установлена новая замена звука есть или нету
        if (Main.replaceSound == true) {
            // In replace mode the replace button is shown with the other icon and the play icon is
            // left as it was; otherwise the play icon shows whether the file exists, and replace
            // is offered only for an existing file.
            iconButtonReplace.sprite = spriteSoundReplaceThere;
            buttonReplace.gameObject.SetActive(true);
        } else {
            iconButtonReplace.sprite = spriteSoundReplaceNormal;
            if (soundExists == true) {
                buttonPlay.sprite = spriteSoundExist;
                buttonReplace.gameObject.SetActive(true);
            }
            else {
                buttonPlay.sprite = spriteSoundNotExist;
                buttonReplace.gameObject.SetActive(false);
            }
        }

        // A result of -1 means the line has no record yet, so it carries no note or replace
        // marker.
        int c = Main.GetCase(nameLocation, index);
        bool marked = false;
        if (c != -1) {
            if (Main.caseMemory[c].note == true) {
                marked = true;
                // Each call for a noted line adds 1 to the shared count of noted lines.
                Main.countLocationNote++;
                imageNote.color = new Color(0.4f, 0.5f, 0.1f, 0.1f);
            }
            if (Main.caseMemory[c].noteReplace == true) { // если звук был заменён
                // если была включена новоя функция - замена звука - выключить её
                if (Main.replaceSound == false) {
                    // A replace marker lasts only while replace mode is on: the first refresh
                    // outside that mode clears it and brings the buttons back.
                    Main.caseMemory[c].noteReplace = false;
                    if (soundExists == true) {
                        buttonReplace.gameObject.SetActive(true);
                    }
                    buttonNote.gameObject.SetActive(true);
                } else {
                    buttonNote.gameObject.SetActive(false);
                    buttonReplace.gameObject.SetActive(false);
                    marked = true;
                    // In replace mode the orange tint overrides the green note tint when both
                    // flags are set.
                    imageNote.color = new Color(1f, 0.6f, 0f, 0.1f);
                }
            }
            imageNote.enabled = marked;
            if (marked == true) {
                Main.ButtonPose(buttonNote, true);
            }
        }
        // Rows without a record or without any flag get no marker, and the note button is put in
        // its other pose.
        if (c == -1 || marked == false) {
            imageNote.enabled = false;
            Main.ButtonPose(buttonNote, false);
        }

        inputText.gameObject.SetActive(main.editText);
        textDialogue.gameObject.SetActive(!main.editText);
        // In edit mode the input field takes the place of the text, and the replace button stays
        // hidden whatever the checks above decided.
        if (main.editText == true) {
            buttonReplace.gameObject.SetActive(false);
        }
    }

    public void SetAmountPlay(float _progress) { // Вызывается в MainLocation
        // A progress of 1 or more hides the bar; 0.4 shows it filled to 40 percent.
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
        main.WhoSpeak(who, rectMe.anchoredPosition.y - 15);
        if (timeAnimationBlink == 1f) {
            GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        main.WhoSpeakHide();
        if (timeAnimationBlink == 1f) {
            GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        ClickPlay();
    }

    public void ClickPlay() {
        // In replace mode clicks on the row do nothing; otherwise playback starts with an empty,
        // visible progress bar and the blink begins.
        if (Main.replaceSound == false) {
            // если замена звука не включена
            main.PlayDialogue(index, indexCase);
            SetAmountPlay(0);
            AnimationBlink();
        }
    }
    public void ClickReplaceSound() {
        // Creates the record when it is missing so the replace flag can be set, then hands the
        // location name and line index to MainLocation.
        int c = Main.GetCase(nameLocation, index);
        if (c == -1) {
            Main.CaseAdd(nameLocation, index);
            c = Main.GetCase(nameLocation, index);
            Main.caseMemory[c].noteReplace = true;
        } else {
            Main.caseMemory[c].noteReplace = true;
        }
        

        main.ReplaceSound(nameLocation, index);
    }
    public void ClickNote() {
        int c = Main.GetCase(nameLocation, index);
        // A new record starts with its note set, so the refresh below counts it.
        if (c == -1) {
            // создать случай
            Main.CaseAdd(nameLocation, index);
            c = Main.GetCase(nameLocation, index);
            Main.caseMemory[c].note = true;
        }
        else {
            // Removing a note subtracts 1; adding one counts nothing here, because the
            // InterfaceUpdate below counts every noted line.
            if (Main.caseMemory[c].note == true) {
                Main.countLocationNote--;
            }
            Main.caseMemory[c].note = !Main.caseMemory[c].note;
        }
        // Refreshing this row updates its marker and the count before MainLocation redraws its own
        // interface.
        InterfaceUpdate();
        main.UpdateSoftInterface();
    }

    public void SoundNewLoad(string _positionFile) {
        main.SoundNewLoad(_positionFile, index);
    }

    public void TextEdit(bool x) {
        // true - начать редактирование, false - закончить
        if (x == true) {
            // Starting copies the shown text into the field, and finishing copies the edited text
            // back; nothing else is saved here.
            inputText.text = textDialogue.text;
        }
        else {
            textDialogue.text = inputText.text;
        }
    }

    public string GetText() {
        // Joins the shown line with the original comment and turns the silver-colored player tag
        // into plain "[player]".
        return (textDialogue.text + commentOriginal.Replace("<color=silver>[player]</color>", "[player]")).Replace("<color=silver>[player]</color>", "[player]");
    }
}
