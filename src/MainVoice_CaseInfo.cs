/*
 * One editable row of the voice info list: MainVoice sets its owner, index, shown text and hidden
 * link, and GetText returns text plus link for saving. Editing swaps the label for an input field.
 * Applying copies the input back, restores the label and has the owner save every row, and
 * deleting asks the owner to remove this row by index.
 */
using UnityEngine;

using UnityEngine.UI;

public class MainVoice_CaseInfo : MonoBehaviour
{
    MainVoice main;
    int indexLine;
    string link; // the line's "-https://..." part: not shown, saved back after the text

    [SerializeField] GameObject buttonApplyEdit;
    [SerializeField] GameObject buttonEdit;
    [SerializeField] Text text;
    [SerializeField] InputField input;

    public void StartComponent(MainVoice _main, int _index, string _text, string _link = "")
    {
        main = _main;
        link = _link;
        indexLine = _index;
        text.text = _text;
    }
    public string GetText()
    {
        return text.text + link;
    }
    public void ButtonDeleteLine()
    {
        main.DeleteLine(indexLine);
    }
    public void ButtonEditLine()
    {
        input.text = text.text;
        input.gameObject.SetActive(true);
        text.gameObject.SetActive(false);
        buttonEdit.SetActive(false);
        buttonApplyEdit.SetActive(true);
    }
    public void ButtonApplyEditLine()
    {
        text.text = input.text;
        input.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        buttonEdit.SetActive(true);
        buttonApplyEdit.SetActive(false);
        main.SaveInformation();
    }
}
