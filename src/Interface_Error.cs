/*
 * Shows an error box that fades in at 3 alpha per second, stays for three seconds, then drifts
 * left and up while fading out, and destroys itself. Each frame its anchored position eases toward
 * a target point, which MoveUp can raise by 25 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class Interface_Error : MonoBehaviour {
    [SerializeField]
    private Main main;
    [SerializeField]
    private Text text;
    private float timeShow; // время отображения блока
    private Vector2 position;
    private RectTransform rectMe;
    private Image image;

    public void StartComponent(string _text) { // Передаётся текст ошибки
        gameObject.SetActive(true);
        main.InstantiateError(gameObject);
        text.text = _text;
        image = GetComponent<Image>();
        rectMe = GetComponent<RectTransform>();
        position = new Vector2(15f, 20f);
    }

    private void Update() {
        if (timeShow >= 3f) {
            // After the three seconds the target moves 20 units per second left and 10 up; fading
            // at 3 per second, an opaque box is gone in about a third of a second.
            position -= new Vector2(Time.deltaTime * 20, Time.deltaTime * -10);
            image.color = new Color(1, 1, 1, image.color.a - Time.deltaTime * 3);
            text.color = image.color;
            if (image.color.a <= 0) {
                Destroy(gameObject);
            }
        } else {
            timeShow += Time.deltaTime;
            if (image.color.a < 1) {
                image.color = new Color(1, 1, 1, image.color.a + Time.deltaTime * 3);
                if (image.color.a > 1) {
                    image.color = new Color(1, 1, 1, 1f);
                }
                text.color = image.color;
            }
        }
        rectMe.anchoredPosition = Vector2.Lerp(rectMe.anchoredPosition, position, Time.deltaTime * 10);
    }

    public void MoveUp() {
        position += new Vector2(0f, 25f);
    }
}
