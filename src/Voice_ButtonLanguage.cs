/*
 * Routes a folder button's press back to MainVoice. StartComponent stores the owner, index and
 * kind and subscribes Click to the button's down event. Voice buttons call ChangeVoice, or
 * ButtonCreateNewVoice for index -1, and language buttons call ChangeLanguage.
 */
using UnityEngine;

using UnityEngine.UI;


public class Voice_ButtonLanguage : MonoBehaviour
{
    MainVoice main;
    int index;
    bool isVoice;

    public void StartComponent(bool _isVoice, int _index, MainVoice _main)
    {
        main = _main;
        index = _index;
        isVoice = _isVoice;
        GetComponent<Interface_Button>().eventDown.AddListener(Click);
    }

    public void Click()
    {
        if (isVoice)
        {
            if (index == -1)
            {
                main.ButtonCreateNewVoice();
            }
            else
            {
                main.ChangeVoice(index);
            }
            
        }
        else
        {
            main.ChangeLanguage(index);
        }
    }
}
