/*
 * Makes a UI image act as a button. It dims its base color while the cursor is away and restores
 * it on hover. After the cursor rests on it for one second, it shows a helper text through
 * Main.Helper. It raises UnityEvents on press, release, enter and exit. When a child named "H"
 * exists, a press must be held for one second while that child grows as a progress bar before
 * eventDown fires, and releasing, leaving or disabling sooner cancels it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class Interface_Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private UnityEvent eventUp;
    [SerializeField]
    private UnityEvent eventEnter, eventExit;
    public UnityEvent eventDown;
    [SerializeField]
    private string helper;
    private float timeHelper; // таймер для хелпера
    [HideInInspector]
    public int indexData;

    // удержание кнопки
    private RectTransform rectHold;
    private float timeHold; // время удержания кнопки
    private float sizeY;
    private bool isHold;
    private bool hold;

    // Для выделения
    private bool mouse; // курсор находится на кнопке
    private Image img;
    private Color colorButton;
    private bool started;

    /// <summary>
    /// The started flag lets ColorChange run this setup early, so a color set before Start is not
    /// overwritten by the button's original color.
    /// </summary>
    private void Start() {
        if (started == false) {
            started = true;

            img = GetComponent<Image>();
            colorButton = img.color;
            // The idle look lowers each channel by 0.2, clamps it, and forces alpha to 1, so (0.1,
            // 0.5, 1) shows as (0, 0.3, 0.8).
            img.color = new Color(Mathf.Clamp(colorButton.r - 0.2f, 0f, 1f), Mathf.Clamp(colorButton.g - 0.2f, 0f, 1f), Mathf.Clamp(colorButton.b - 0.2f, 0f, 1f), 1);
            if (transform.Find("H") != null) {
                isHold = true;

                rectHold = transform.Find("H").GetComponent<RectTransform>();
                rectHold.sizeDelta = new Vector2(rectHold.sizeDelta.x, 0);
                rectHold.gameObject.SetActive(false);
                // The full bar height is the button height minus 7, so a button 47 high gets a bar
                // that grows to 40.
                sizeY = GetComponent<RectTransform>().sizeDelta.y - 7;
            } else {
                isHold = false;
            }
        }
    }

    private void Update() {
        // The timer stops once it reaches 1, so the helper is sent only once per hover; leaving or
        // pressing resets it.
        if (mouse == true && timeHelper < 1f) {
            timeHelper += Time.deltaTime;
            if (timeHelper >= 1f && helper != null && helper != "") {
                Main.Helper(helper);
            }
        }
        // анимация удержания кнопки
        if (hold == true) {
            timeHold += Time.deltaTime;
            // At one second the charge is reset before eventDown fires; until then the bar height
            // follows timeHold, so at 0.5 seconds a 40-unit bar is 20 high.
            if (timeHold >= 1f) {
                HoldUp();
                eventDown.Invoke();
            }
            else {
                rectHold.sizeDelta = new Vector2(rectHold.sizeDelta.x, Mathf.Lerp(0f, sizeY, timeHold));
            }
        }
    }

    private void OnEnable() {
        mouse = false;
        timeHelper = 0;
    }

    private void OnDisable() {
        mouse = false;
        timeHelper = 0;
        HoldUp();
    }

    private void HoldUp() {
        if (isHold == true) {
            timeHold = 0f;
            hold = false;
            rectHold.gameObject.SetActive(false);
            rectHold.sizeDelta = new Vector2(rectHold.sizeDelta.x, 0);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        mouse = false;
        timeHelper = 0;
        Main.Helper(null);
        // Plain buttons fire at once, while hold buttons only start charging here and fire from
        // Update.
        if (isHold == false) {
            eventDown.Invoke();
        }
        else {
            hold = true;
            rectHold.gameObject.SetActive(true);
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        // Stores this event data only while Main.eventData is still null.
        if (Main.eventData == null) Main.eventData = eventData; 
        mouse = true;
        Main.SoundEnter();
        img.color = colorButton;
        eventEnter.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData) {
        mouse = false;
        timeHelper = 0;
        img.color = new Vector4(Mathf.Clamp(colorButton.r - 0.2f, 0f, 1f), Mathf.Clamp(colorButton.g - 0.2f, 0f, 1f), Mathf.Clamp(colorButton.b - 0.2f, 0f, 1f), 1);
        eventExit.Invoke();
        timeHelper = 0;
        Main.Helper(null);

        HoldUp();
    }

    public void OnPointerUp(PointerEventData eventData) {
        HoldUp(); // полный сброс
        // Releasing before the one-second charge completes cancels it without eventDown, and
        // eventUp fires either way.
        eventUp.Invoke();
    }

    public void ColorChange(Color _color) {
        // Running the setup first makes sure img exists and that a later Start cannot replace the
        // new base color; the new color is shown dimmed, as if the cursor were away.
        if (started == false) Start();
        colorButton = _color;
        img.color = new Color(Mathf.Clamp(_color.r - 0.2f, 0f, 1f), Mathf.Clamp(_color.g - 0.2f, 0f, 1f), Mathf.Clamp(_color.b - 0.2f, 0f, 1f), 1);
    }
}
