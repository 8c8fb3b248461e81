/*
 * Drives a panel for choosing a language folder and a voice-pack folder under Main.mainPathData,
 * and for editing the chosen pack's Voice.txt lines. Open(true) first sets up the lists, then
 * calls UpdateCases, which scans the Languages and LanguagesVoice directories and builds one
 * button per folder plus a trailing create button. Each button reports back through
 * ChangeLanguage, ChangeVoice or ButtonCreateNewVoice. Once both folders are chosen, CheckChanges
 * shows the pack's logo and InfoUpdate builds one editable row per Voice.txt line; row edits and
 * deletions call SaveInformation, which rewrites the whole file from the rows. The chosen folders
 * live in static fields on Main.
 */
using System.Collections.Generic;
using UnityEngine;


using UnityEngine.UI;
using System;
using System.IO;

public class MainVoice : MonoBehaviour
{
    [SerializeField] Main main;

    [Header("Окна переводов")]
    [SerializeField] GameObject prefabCaseLanguage;
    /// <summary>
    /// Language folder names in the same order as casesLanguage, so a button's index picks its
    /// folder.
    /// </summary>
    string[] foldersLanguage;
    [SerializeField] Image toggleLanguage;

    [Header("Окна озвучек")]
    [SerializeField] GameObject prefabCaseVoice;
    /// <summary>
    /// Voice-pack folder names; folders[a] matches casesVoice[a], while casesVoice holds one extra
    /// last entry, the create button, which has no folder.
    /// </summary>
    string[] folders;
    [SerializeField] Image toggleVoice;

    [Header("Окно о озвучке")]
    [SerializeField] Text textVoice;
    [SerializeField] GameObject buttonNext;
    [SerializeField] Image imageLogo;
    [SerializeField] GameObject textInfo;
    /// <summary>
    /// Reused for each logo load; LoadImage replaces its size and pixels, so its 0x0 starting size
    /// never shows.
    /// </summary>
    Texture2D textureLogo;
    /// <summary>
    /// Rows shown for the current Voice.txt; each row's index equals its list position, which
    /// DeleteLine relies on.
    /// </summary>
    List<GameObject> casesInfo;
    [SerializeField] RectTransform buttonAddText;
    [SerializeField] RectTransform infoContent;

    [Header("Интерфейс")]
    [SerializeField] Sprite iconToggleRight;
    [SerializeField] GameObject textIsDemo;

    List<GameObject> casesLanguage;
    List<GameObject> casesVoice;

    void Update()
    {
        // Read every frame, so the demo notice follows changes to Main.isDemo while the panel is
        // active.
        textIsDemo.SetActive(Main.isDemo);
    }

    public void Open(bool x)
    {
        // A null casesVoice marks the first call: the lists and logo texture are made once, and
        // the templates are hidden so only their clones show.
        if (casesVoice == null)
        {
            casesLanguage = new List<GameObject>();

            casesVoice = new List<GameObject>();
            casesInfo = new List<GameObject>();
            textureLogo = new Texture2D(0, 0);

            prefabCaseVoice.SetActive(false);
            prefabCaseLanguage.SetActive(false);
            buttonNext.SetActive(false);
        }

        if (x)
        {
            UpdateCases();
        }
        else
        {
            // Closing destroys the folder buttons only; info rows stay until InfoVoice(false)
            // clears them.
            ClearCases();

            gameObject.SetActive(false);
        }


    }
    public void ChangeLanguage(int _index)
    {
        Main.nameFolderLanguage = foldersLanguage[_index];
        // Every language button goes grey, then the chosen one green, so exactly one shows as
        // selected.
        for (int a = 0; a < casesLanguage.Count; a++)
        {
            casesLanguage[a].GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f));
        }
        casesLanguage[_index].GetComponent<Interface_Button>().ColorChange(new Color(0.6f, 1f, 0f));
        CheckChanges();
    }
    public void ChangeVoice(int _index)
    {
        // The index always points into folders, because the create button's -1 is routed to
        // ButtonCreateNewVoice by Voice_ButtonLanguage; the grey loop also covers the create
        // button.
        Main.nameFolderVoice = folders[_index];
        for (int a = 0; a < casesVoice.Count; a++)
        {
            casesVoice[a].GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f));
        }
        casesVoice[_index].GetComponent<Interface_Button>().ColorChange(new Color(0.6f, 1f, 0f));
        CheckChanges();
    }

    void CheckChanges()
    {
        // The label is rebuilt from scratch: with language English and pack MyPack chosen it reads
        // "(English) MyPack". Toggle icons switch to iconToggleRight once a folder is set and are
        // not switched back here.
        textVoice.text = "";

        if (Main.nameFolderLanguage != null)
        {
            textVoice.text += "(" + Main.nameFolderLanguage + ") ";
            toggleLanguage.sprite = iconToggleRight;
        }
        if (Main.nameFolderVoice != null)
        {
            textVoice.text += Main.nameFolderVoice;
            toggleVoice.sprite = iconToggleRight;
        }

        // The info area opens only when both a language and a voice pack are set; otherwise it
        // closes and its rows are destroyed.
        if (Main.nameFolderLanguage != null && Main.nameFolderVoice != null)
        {
            InfoVoice(true);
        }
        else
        {
            InfoVoice(false);
        }
    }

    void InfoVoice(bool _open)
    {
        buttonNext.SetActive(_open);


        //------------------------------------Вывод логотипа
        if (_open && File.Exists(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/Logo.png"))
        {
            textVoice.gameObject.SetActive(true);//Выводим текст об использовании логотипа
            // LoadImage resizes textureLogo to the PNG, so the sprite rect and the image size
            // follow the file: a 128x64 logo gives a 128x64 image.
            ImageConversion.LoadImage(textureLogo, File.ReadAllBytes(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/Logo.png"));
            imageLogo.sprite = Sprite.Create(textureLogo, new Rect(0, 0, textureLogo.width, textureLogo.height), Vector2.zero);
            imageLogo.GetComponent<RectTransform>().sizeDelta = new Vector2(imageLogo.sprite.rect.width, imageLogo.sprite.rect.height);
        }
        else//Скрываем текст об использовании логотипа
        {
            textVoice.gameObject.SetActive(false);
        }

        //------------------------------------Вывод информации
        if (_open)
        {
            InfoUpdate();
        }
        else
        {
            if (casesInfo != null)
            {
                for (int a = 0; a < casesInfo.Count; a++)
                {
                    // Closing destroys every row so the next opening starts empty.
                    Destroy(casesInfo[a]);
                }
                casesInfo.Clear();
            }
        }
        infoContent.gameObject.SetActive(_open);
    }
    void InfoUpdate()
    {
        if (casesInfo != null)
        {
            // Old rows are destroyed first, so repeated calls, such as the one after each delete,
            // don't stack duplicates.
            for (int a = 0; a < casesInfo.Count; a++)
            {
                Destroy(casesInfo[a]);
            }
            casesInfo.Clear();
        }

        // The content height restarts at 245, the first row's offset, and each kept line adds 35.
        // Three kept lines put rows at -245, -280 and -315, the add button at -350, and leave the
        // height at 385.
        infoContent.sizeDelta = new Vector2(infoContent.sizeDelta.x, 245);

        // ReadAllLines throws if the pack has no Voice.txt.
        string[] texts = File.ReadAllLines(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/Voice.txt");
        for (int a = 0; a < texts.Length; a++)
        {
            // The template lines and empty lines are skipped and get no row.
            if (texts[a] != "Example or Example-https://" && texts[a] != "..." && texts[a] != "")
            {
                GameObject newObj = Instantiate(textInfo, textInfo.transform.parent);
                newObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(textInfo.GetComponent<RectTransform>().anchoredPosition.x, -infoContent.sizeDelta.y);
                string lineText;
                if (texts[a].Contains("-https://"))
                {
                    lineText = texts[a].Substring(0, texts[a].IndexOf("-https://"));
                }
                else
                {
                    lineText = texts[a];
                }
                // The index is taken before Add, so it equals the row's list position.
                newObj.GetComponent<MainVoice_CaseInfo>().StartComponent(this, casesInfo.Count, lineText, texts[a].Substring(lineText.Length));
                newObj.SetActive(true);
                casesInfo.Add(newObj);

                infoContent.sizeDelta += new Vector2(0, 35);
            }
        }

        // The add button sits just below the last row, and one more 35 step makes room for it.
        buttonAddText.anchoredPosition = new Vector2(buttonAddText.anchoredPosition.x, -infoContent.sizeDelta.y);
        infoContent.sizeDelta += new Vector2(0, 35);
    }
    /// <summary>
    /// Adds a row without a link at the add button's place and moves the button one step down: with
    /// the button at -350 and height 385, the row goes to -350, the button to -385 and the height
    /// to 420. The row reaches Voice.txt only on a later SaveInformation.
    /// </summary>
    public void CreateLine()
    {
        GameObject newObj = Instantiate(textInfo, textInfo.transform.parent);
        newObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(textInfo.GetComponent<RectTransform>().anchoredPosition.x, buttonAddText.anchoredPosition.y);
        newObj.GetComponent<MainVoice_CaseInfo>().StartComponent(this, casesInfo.Count, "New text...");
        newObj.SetActive(true);
        casesInfo.Add(newObj);

        buttonAddText.anchoredPosition = new Vector2(buttonAddText.anchoredPosition.x, -infoContent.sizeDelta.y);
        infoContent.sizeDelta += new Vector2(0, 35);
    }
    public void DeleteLine(int _index)
    {
        // Saving must come before InfoUpdate, which rebuilds every row from the file; reversed,
        // the deleted line would come back. The rebuild also renumbers the remaining rows to close
        // the gap.
        Destroy(casesInfo[_index]);
        casesInfo.RemoveAt(_index);
        SaveInformation();
        InfoUpdate();
    }
    public void SaveInformation()
    {
        // Row texts, each with its link, are joined with \n and no trailing separator, and
        // WriteLine then adds one line ending. The file is fully overwritten, and zero rows write
        // just a line ending. Rows edited to empty or to a template line are saved but skipped by
        // the next InfoUpdate.
        List<string> newLines = new List<string>();

        for (int a = 0; a < casesInfo.Count; a++)
        {
            newLines.Add(casesInfo[a].GetComponent<MainVoice_CaseInfo>().GetText());
        }

        string fileText = "";
        for (int a = 0; a < newLines.Count; a++)
        {
            if (a != newLines.Count - 1)
            {
                fileText += newLines[a] + "\n";
            }
            else
            {
                fileText += newLines[a];
            }
        }
        using (StreamWriter outputFile = new StreamWriter(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/Voice.txt"))
        {
            outputFile.WriteLine(fileText);
        }
    }

    void ClearCases()
    {
        // Only the buttons are destroyed; the folder name arrays are left as they were.
        if (casesVoice.Count > 0)
        {
            for (int a = 0; a < casesVoice.Count; a++)
            {
                Destroy(casesVoice[a]);
            }
            casesVoice.Clear();
        }
        if (casesLanguage.Count > 0)
        {
            for (int a = 0; a < casesLanguage.Count; a++)
            {
                Destroy(casesLanguage[a]);
            }
            casesLanguage.Clear();
        }
    }
    void UpdateCases()
    {
        ClearCases();

        // GetDirectories returns full paths, and the Substring cuts off mainPathData, "Languages"
        // and one separator. With mainPathData "C:/Data/", the path "C:/Data/Languages\English"
        // loses 8+9+1=18 characters and leaves "English". mainPathData must end with a separator,
        // as the other path joins here also need.
        foldersLanguage = Directory.GetDirectories(Main.mainPathData + "Languages");
        for (int a = 0; a < foldersLanguage.Length; a++)
        {
            foldersLanguage[a] = foldersLanguage[a].Substring(Main.mainPathData.Length + "Languages".Length + 1);
        }

        // Buttons start 5 below the top and step down 35 each, and the container height becomes
        // -heightCase + 35; two folders end at heightCase -75 and give a height of 110.
        int heightCase = -5;
        for (int a = 0; a < foldersLanguage.Length; a++)
        {
            GameObject newCase = Instantiate(prefabCaseLanguage, prefabCaseLanguage.transform.parent);
            newCase.transform.GetChild(0).GetComponent<Text>().text = foldersLanguage[a];
            newCase.GetComponent<RectTransform>().anchoredPosition = new Vector2(newCase.GetComponent<RectTransform>().anchoredPosition.x, heightCase);
            // false marks a language button; its index a matches foldersLanguage[a].
            newCase.GetComponent<Voice_ButtonLanguage>().StartComponent(false, a, this);
            newCase.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f));
            newCase.SetActive(true);
            casesLanguage.Add(newCase);
            heightCase -= 35;
        }

        prefabCaseLanguage.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(prefabCaseLanguage.transform.parent.GetComponent<RectTransform>().sizeDelta.x, -heightCase + 35);

        folders = Directory.GetDirectories(Main.mainPathData + "LanguagesVoice");
        for (int a = 0; a < folders.Length; a++)
        {
            // The same cut as for languages, with "LanguagesVoice" in place of "Languages".
            folders[a] = folders[a].Substring(Main.mainPathData.Length + "LanguagesVoice".Length + 1);
        }
        heightCase = -5;
        for (int a = 0; a < folders.Length; a++)
        {
            GameObject newCase = Instantiate(prefabCaseVoice, prefabCaseVoice.transform.parent);
            newCase.transform.GetChild(0).GetComponent<Text>().text = folders[a];
            newCase.GetComponent<RectTransform>().anchoredPosition = new Vector2(newCase.GetComponent<RectTransform>().anchoredPosition.x, heightCase);
            newCase.GetComponent<Voice_ButtonLanguage>().StartComponent(true, a, this);
            newCase.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f));
            newCase.SetActive(true);
            casesVoice.Add(newCase);
            heightCase -= 35;
        }

        //кнопка создания новой языковой
        GameObject newCaseCreateVoice = Instantiate(prefabCaseVoice, prefabCaseVoice.transform.parent);
        newCaseCreateVoice.GetComponent<RectTransform>().anchoredPosition = new Vector2(newCaseCreateVoice.GetComponent<RectTransform>().anchoredPosition.x, heightCase);
        // Index -1 makes this button call ButtonCreateNewVoice; no label is set, so it keeps the
        // template's text.
        newCaseCreateVoice.GetComponent<Voice_ButtonLanguage>().StartComponent(true, -1, this);
        newCaseCreateVoice.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f));
        newCaseCreateVoice.SetActive(true);
        casesVoice.Add(newCaseCreateVoice);
        heightCase -= 35;

        // The height here includes the create button's step.
        prefabCaseVoice.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(prefabCaseVoice.transform.parent.GetComponent<RectTransform>().sizeDelta.x, -heightCase + 35);

        // The panel is shown only after both lists are built.
        gameObject.SetActive(true);
    }

    public void ButtonCreateNewVoice()
    {
        // Passes this object and the name of the method below to Main.InputText.
        Main.InputText(this, "CreateNewVoice");
    }
    public void CreateNewVoice(string _name)
    {
        // Location1 to Location4 are always made, and Location5 to Location20 only outside the
        // demo. CreateDirectory leaves existing folders alone, so a reused name keeps its content;
        // _name goes into the paths unchanged.
        Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name);
        Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location1");
        Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location2");
        Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location3");
        Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location4");
        if (Main.isDemo == false)
        {
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location5");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location6");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location7");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location8");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location9");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location10");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location11");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location12");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location13");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location14");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location15");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location16");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location17");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location18");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location19");
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + _name + "/LocationDialogue Location20");
        }

        // A pack with this name keeps its files. A new pack's Voice.txt starts with a single empty
        // line.
        if (!File.Exists(Main.mainPathData + "LanguagesVoice/" + _name + "/AlternativeName.txt"))
        {
            using (StreamWriter outputFile = new StreamWriter(Main.mainPathData + "LanguagesVoice/" + _name + "/AlternativeName.txt"))
            {
                // The new pack's alternative name starts as its folder name.
                outputFile.WriteLine(_name);
            }
        }

        if (!File.Exists(Main.mainPathData + "LanguagesVoice/" + _name + "/Voice.txt"))
        {
            using (StreamWriter outputFile = new StreamWriter(Main.mainPathData + "LanguagesVoice/" + _name + "/Voice.txt"))
            {
                outputFile.WriteLine("");
            }
        }

        // The rebuild lists the new pack but doesn't select it.
        UpdateCases();
    }

    public void DeleteVoice()
    {
        //если папка существует
        if (Directory.Exists(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice))
        {
            //то мы её удаляем и перезагружаем  
            Directory.Delete(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice, true);
            // With the selection cleared, CheckChanges closes the info area and destroys its rows;
            // the rebuild then drops the deleted pack's button.
            Main.nameFolderVoice = null;
            CheckChanges();
            UpdateCases();
        }
    }


}
