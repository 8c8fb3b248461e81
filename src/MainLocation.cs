using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class MainLocation : MonoBehaviour
{  
    
    //Скрипты------------------------------------
    [SerializeField] private Main                main;
    ////////////////////////////////////////////



    //Интерфейс----------------------------------
    [Header("Интерфейс")]
    [SerializeField] private GameObject          prefabSoundCase;        //диалоговый кейс (заготовка)
    [SerializeField] private RectTransform       contentSoundCases;      //RectTransform контекст, в котором лежат кейсы со звуками для возможности скролла
    [SerializeField] private GameObject[]        buttonsLocation;        //кнопки/объекты локаций
    [SerializeField] private Sprite              spriteButtonLocationOff;//спрайт - кнопка выбора локации выключенная
    [SerializeField] private Sprite              spriteButtonLocationOn; //спрайт - кнопка выбора локации включённая
    [SerializeField] private Sprite[]            icons;                  //иконки интерфейса: 0 - кнопка - режим редактирования    
    [SerializeField] private Interface_Button[]  buttons;                //списки кнопок интерфейса: 0 - кнопка режим редактирования, 1 - кнопка - другие голоса, 2 - кнопка - редактирование текста      
    [SerializeField] private RectTransform       rectPanelDialogues;     //RectTransform панели диалогов
    [SerializeField] private Text                textNoteLocationCount;  //текст - кол-во настроенных звуков на локации из всех
    [SerializeField] private GameObject          objectEditText;         //объект, который когда включается, то включает у кейсов со звуками компонент для ввода текста   
    private List<GameObject>                     objectsCases;           //список объектов со звуки (кейсов) в локации
    ///////////////////////////////////////////



    //Интерфейс - цвета---------------------------
    [Header("Цвета")]
    [SerializeField] private Sprite[]            iconsWho;               //машка, игрок и т.д.
    [SerializeField] private Color[]             colorsPerson;           //цвет каждого персонажа    
    [SerializeField] private RectTransform       frameWho;               //объект - рамка вокруг иконки говорящего    
    /////////////////////////////////////////////



    //Плеер-------------------------------------
    private AudioSource                          audioSource;            //аудиосорс плеера
    private bool                                 soundPlay;              //проигрывает ли звук плеер
    private int                                  soundPlayIndexCase;     //индекс проигрываемого звука из списка кейсов со звуками
    private Location_CaseSound                   casePlay;               //скрипт Location_CaseSound, который сейчас воспроизводятся плеером (нужно тля интерфейса)
    [Header("Плеер")]
    [SerializeField] private Slider              soundSlider;            //слайдер плеера - проигрывания звука    
    [SerializeField] private Text                textIndexSound;         //текст - индекс dialogue, который воспроизводится плеером
    [SerializeField] private Image               buttonPlay;             //кнопка проигрывания
    [SerializeField] private Image               buttonPause;            //кнопка паузы
    //////////////////////////////////////////////



    //Другие звуки----------------------------
    private List<GameObject>                     objectsCasesOther;      //список объектов со звуки в локации - которых в текущем языке нет (только на папке с текущим голосом)
    private Location_CaseSoundOther              caseOtherPlay;          //скрипт Location_CaseSoundOther, который сейчас воспроизводятся плеером (нужно тля интерфейса)
    [Header("Другие звуки")]
    [SerializeField] private RectTransform       rectPanelOtherSounds;   //RectTransform панели с другими звуками со странной папки с озвучкой
    [SerializeField] private GameObject          prefabSoundOtherCase;   //диалоговый кейс (заготовка) - для других звуков
    //////////////////////////////////////////



    //Работа со звуком-------------------------
    private float                                timeLookSoundMove;      //таймер движения панели со звуками
    private bool                                 lookSound;              //включать ли движение панели со звукам, когда начинается воспроиведение звука
    [HideInInspector] public bool                editText;               //режим редактирования текста    
    private bool                                 panelOtherSounds;       //отображать ли панель другие звуки
    private bool                                 playOrderOneTime;       //режим воспроиведения звуков под одному
    private bool                                 playOrder;              //режим последовательного воспроиведения звуков
    /////////////////////////////////////////



    //Режим контроля звука---------------------
    private bool                                 typeAddFile;            //как добавлять файл: true - move, false - delete
    private string                               soundReplaceLocation;   //контроль звука - локация откуда замещать
    private int                                  soundReplaceIndex;      //контроль звука - индекс к какому кейсу это звук относится
    /////////////////////////////////////////



    //Остальное---------------------------------
    private int                                  updateCases;            //таймер переозвращения кейсов
    private int                                  whileError;             //защита while от зацикливания
    ///////////////////////////////////////////




    //FIRST
    private bool first;

    //==================================================================================

    void Update()
    {
        //Работа плеера
        if (soundPlay)
        {
            soundSlider.value = audioSource.time; //перемещение слайдера

            //Обновление в кейсах линии таймлайна воспроиведения звука            
            if (casePlay != null)
            {
                // Progress is a fraction from 0 to 1. For example, 1.5 s into a 3 s clip gives
                // 0.5.
                casePlay.SetAmountPlay(audioSource.time / audioSource.clip.length);
            }
            if (caseOtherPlay != null)
            {
                caseOtherPlay.SetAmountPlay(audioSource.time / audioSource.clip.length);
            }            

            if (!audioSource.isPlaying) //закончилось воспроиведение звука
            {                
                bool playStop = true;

                // Sequential mode moves to the next case that has a sound. A value of -1 means an
                // "other" sound was playing, which has no place in the sequence.
                if (playOrder && soundPlayIndexCase != -1 && !playOrderOneTime)
                {
                    soundPlayIndexCase++;
                    if (soundPlayIndexCase < objectsCases.Count)
                    {
                        if (objectsCases[soundPlayIndexCase].GetComponent<Location_CaseSound>().soundExists)
                        {
                            objectsCases[soundPlayIndexCase].GetComponent<Location_CaseSound>().ClickPlay();
                            playStop = false;
                        }
                        else
                        {
                            whileError = 0;
                            // The first case was already checked before this loop, so the scan
                            // starts from the following index. The loop stops at the end of the
                            // list, at the first playable case, or after 1000 steps.
                            while (!objectsCases[soundPlayIndexCase].GetComponent<Location_CaseSound>().soundExists)
                            {
                                soundPlayIndexCase++;
                                if (soundPlayIndexCase >= objectsCases.Count)
                                {
                                    break;
                                }

                                if (objectsCases[soundPlayIndexCase].GetComponent<Location_CaseSound>().soundExists)
                                {
                                    objectsCases[soundPlayIndexCase].GetComponent<Location_CaseSound>().ClickPlay();
                                    playStop = false;
                                }

                                whileError++;
                                if (whileError > 1000)
                                {
                                    Debug.Log("Что-то пошло не так! (WHILE)");
                                    break;
                                }
                            }
                        }
                    }
                }

                // A drag-and-drop playback plays once: this clears the flag after that clip ends,
                // so only it skips the auto-advance.
                if (playOrderOneTime)
                {
                    playOrderOneTime = false;
                }

                if (playStop)
                {
                    soundPlay = false;

                    buttonPlay.sprite = spriteButtonLocationOff;
                    buttonPlay.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    buttonPlay.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f, 1f));

                    buttonPause.sprite = spriteButtonLocationOff;
                    buttonPause.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    buttonPause.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f, 1f));
                }
            }
        }


        //Движение клипа кейсов при воспроиведении звука
        if (timeLookSoundMove > 0.0f && casePlay != null)
        {            
            // Scrolls the content toward the playing case with a 250-unit offset, easing at 15 ×
            // deltaTime per frame for as long as timeLookSoundMove lasts (0.5 s when set).
            contentSoundCases.anchoredPosition = Vector2.Lerp(contentSoundCases.anchoredPosition, new Vector2(contentSoundCases.anchoredPosition.x, -casePlay.GetComponent<RectTransform>().anchoredPosition.y - 250.0f), Time.deltaTime * 15.0f);            
            if (timeLookSoundMove > 0.0f)
            {
                timeLookSoundMove -= Time.deltaTime;
                if (timeLookSoundMove < 0.0f)
                {
                    timeLookSoundMove = 0.0f;
                }
            }            
        }        


        updateCases++;
        // Visibility is recomputed every third frame. Only cases whose world y lies between 0 and
        // 650 stay active, which limits how many are active at once.
        if (updateCases == 3) //временная зацика - чтобы тяжело не было
        {
            updateCases = 0;
            //Включение\Выключение кейсов со-звуками в завивимости от их позиций, чтобы не много кейсов было активно
            if (objectsCases != null && objectsCases.Count > 0)
            {
                for (int i = 0; i < objectsCases.Count; i++)
                {
                    if (objectsCases[i] != null)
                    {
                        if (objectsCases[i].transform.position.y > 0 && objectsCases[i].transform.position.y < 650)
                        {
                            objectsCases[i].SetActive(true);
                        }
                        else
                        {
                            objectsCases[i].SetActive(false);
                        }
                    }
                }
            }

            if (objectsCasesOther != null && objectsCasesOther.Count > 0)
            {
                for (int i = 0; i < objectsCasesOther.Count; i++)
                {
                    if (objectsCasesOther[i] != null)
                    {
                        if (objectsCasesOther[i].transform.position.y > 0 && objectsCasesOther[i].transform.position.y < 650)
                        {
                            objectsCasesOther[i].SetActive(true);
                        }
                        else
                        {
                            objectsCasesOther[i].SetActive(false);
                        }
                    }
                }
            }
        }
    }

    //==================================================================================

    public void Open(bool open)
    {
        if (open)
        {
            // One-time setup on the first Open. Later calls only refresh the counter and show the
            // panel.
            if (first == false)
            { 
                first = true;

                soundPlayIndexCase = -1;

                prefabSoundCase.gameObject.SetActive(false);
                audioSource = this.GetComponent<AudioSource>();                

                // lookSound starts false, so this toggle turns it on by default. It also syncs
                // button 3 to that state.
                ButtonLookSound();

                if (!Main.isDemo)
                {
                    for (int i = 0; i < buttonsLocation.Length; i++) //включение в кнопках локаций
                    {
                        if (buttonsLocation[i] != null)
                        {
                            buttonsLocation[i].SetActive(true);
                        }            
                    }
                }
                else
                {
                    for (int i = 0; i < buttonsLocation.Length; i++) //включение не всех кнопок - только тех, что есть в демках
                    {
                        if (buttonsLocation[i] != null)
                        {
                            buttonsLocation[i].SetActive(false);
                        }
                    }
                    // Demo mode shows only the first four location buttons. buttonsLocation must
                    // have at least four non-null entries here.
                    buttonsLocation[0].SetActive(true);
                    buttonsLocation[1].SetActive(true);
                    buttonsLocation[2].SetActive(true);
                    buttonsLocation[3].SetActive(true);
                }
                gameObject.SetActive(true);
            }
            UpdateSoftInterface();
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }                
    }    

    //==================================================================================
    public void CasesUpdateInterface() //обновление статуса работы с диалогами в локации
    {
        // The counter is reset here; each case's InterfaceUpdate is expected to add to it, and the
        // total is then shown as "note X/Total".
        Main.countLocationNote = 0;
        if (objectsCases != null && objectsCases.Count > 0) //обновление в объектах со звуками в локации
        {
            for (int i = 0; i < objectsCases.Count; i++)
            {
                objectsCases[i].GetComponent<Location_CaseSound>().InterfaceUpdate();
            }
        }
        if (objectsCasesOther != null && objectsCasesOther.Count > 0) //обновление в объектах с другими звуками
        {
            for (int i = 0; i < objectsCasesOther.Count; i++)
            {
                objectsCasesOther[i].GetComponent<Location_CaseSoundOther>().InterfaceUpdate();
            }
        }
        UpdateSoftInterface();
    }

    //==================================================================================

    public void UpdateSoftInterface()
    {
        if (objectsCases != null && objectsCases.Count > 0)
        {
            textNoteLocationCount.text = "note " + Main.countLocationNote.ToString() + "/" + objectsCases.Count.ToString();
        }
        else
        {
            textNoteLocationCount.text = "";
        }
    }

    //==================================================================================

    public void WhoSpeak(string name, float positionY) //показать иконку говорящего персонажа
    {                
        frameWho.gameObject.SetActive(true);
        frameWho.anchoredPosition = new Vector2(frameWho.anchoredPosition.x, positionY);
        frameWho.SetAsLastSibling();        

        // Keys must match the nameColor strings set in OpenLocation; an unknown name leaves the
        // previous icon in place.
        if (name == "mita")       { frameWho.GetComponent<Image>().sprite = iconsWho[0];  return; }
        if (name == "player")     { frameWho.GetComponent<Image>().sprite = iconsWho[1];  return; }
        if (name == "kindmita")   { frameWho.GetComponent<Image>().sprite = iconsWho[2];  return; }
        if (name == "cap")        { frameWho.GetComponent<Image>().sprite = iconsWho[3];  return; }
        if (name == "brokemita")  { frameWho.GetComponent<Image>().sprite = iconsWho[4];  return; }
        if (name == "shorthairs") { frameWho.GetComponent<Image>().sprite = iconsWho[5];  return; }
        if (name == "ghost")      { frameWho.GetComponent<Image>().sprite = iconsWho[6];  return; }
        if (name == "dreammita")  { frameWho.GetComponent<Image>().sprite = iconsWho[7];  return; }
        if (name == "mila")       { frameWho.GetComponent<Image>().sprite = iconsWho[8];  return; }
        if (name == "lampinman")  { frameWho.GetComponent<Image>().sprite = iconsWho[9];  return; }
        if (name == "mitafon")    { frameWho.GetComponent<Image>().sprite = iconsWho[10]; return; }
    }

    //==================================================================================

    public void WhoSpeakHide() //скрыть иконку говорящего персонажа
    {
        frameWho.gameObject.SetActive(false);
    }

    //==================================================================================

    private void ClearCases() //очистка объекта активных сейсов
    {
        if (objectsCases != null)
        {
            for (int i = 0; i < objectsCases.Count; i++)
            {
                if (objectsCases[i] != null)
                {
                    Destroy(objectsCases[i]);
                }
            }
            objectsCases.Clear();
        }
        else
        {
            objectsCases = new List<GameObject>();
        }
    }

    //==================================================================================

    public void OpenLocation(int location) //открытие определённой локации
    {        
        for (int i = 0; i < buttonsLocation.Length; i++) //блокировка всех кнопок локаций
        {
            if (buttonsLocation[i] != null)
            {
                buttonsLocation[i].GetComponent<Image>().sprite = spriteButtonLocationOff;
                buttonsLocation[i].GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f, 1f));
                buttonsLocation[i].transform.GetChild(0).GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // 100 is a special value: it lights button 20 but loads data for location 100, not for
        // location 21.
        if (location != 100)
        {
            buttonsLocation[location].GetComponent<Interface_Button>().ColorChange(new Color(0.6f, 1.0f, 0.0f, 1f));
            buttonsLocation[location].GetComponent<Image>().sprite = spriteButtonLocationOn;
            buttonsLocation[location].transform.GetChild(0).GetComponent<Text>().color = new Color(0.0f, 0.0f, 0.0f, 1f);
        }
        else //если выбрана локация 8.1, то включаем локацию с 8-ой, но визуально на кнопку не показываем
        {
            buttonsLocation[20].GetComponent<Interface_Button>().ColorChange(new Color(0.6f, 1.0f, 0.0f, 1f));
            buttonsLocation[20].GetComponent<Image>().sprite = spriteButtonLocationOn;
            buttonsLocation[20].transform.GetChild(0).GetComponent<Text>().color = new Color(0.0f, 0.0f, 0.0f, 1f);
            location = 99;
        }

        ClearCases();

        // Buttons are zero-based but data files are one-based: button 0 opens "Location1", and the
        // special value 100 becomes 99 and then 100.
        location++;
        Main.location = location;

        //----------

        //Диалоги: русские для сравнения/язык структуры диалогов
        string[] strLinesRUS = File.ReadAllLines(Main.mainPathData + "Languages/Russian/LocationDialogue Location" + location.ToString() + ".txt");

        if (!Directory.Exists(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString())) //проверка папки на существование
        {
            Directory.CreateDirectory(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString());
        }

        //Диалоги: локализованные
        string[] strLinesLOC = File.ReadAllLines(Main.mainPathData + "Languages/" + Main.nameFolderLanguage + "/LocationDialogue Location" + location.ToString() + ".txt");
        
        int yPosition = -5;
        string nameColor = "mita";
        Color nameColorToEdit = colorsPerson[0];

        for (int i = 0; i < strLinesRUS.Length; i++)
        {
            string noteLow = strLinesRUS[i].ToLower();
            string noteLOC = strLinesLOC[i];      
            
            string comment = "";

            // Empty lines produce no case, yet i keeps counting, so a case's index (i + 1) always
            // equals its line number in the file.
            if (noteLow != "") //проверяем, не пустая ли строка (должны быть переносы!)
            {                
                // Any slash marks a line as a comment or speaker tag. The speaker set here stays
                // in effect for all following lines until the next tag.
                if (noteLow.Contains("/")) //это комментарий!
                {
                    if (noteLow.Contains("// player's questions") || noteLow.Contains("// question"))//защита от тематических комментариев
                    {
                        continue;
                    }

                    // "[not]" sets the speaker to "not", which suppresses every later line until
                    // another speaker tag resets nameColor.
                    if (noteLow.Contains("// [not]") || noteLow.Contains("- [not]")) //если нужно пропустить заме Мити
                    {
                        nameColor = "not";
                        continue;
                    }

                    if (noteLow.Contains("[not]")) //кейс для кейса - 196 с замечаниями
                    {
                        continue;
                    }

                    // These checks run in order and do not stop at a match, so the last match
                    // wins. For example, "// mitakind" also contains "// mita", and the later
                    // check turns "mita" into "kindmita".
                    if (noteLow.Contains("// player") || noteLow.Contains("- player")) { nameColor = "player"; }
                    if (noteLow.Contains("// mita")      || noteLow.Contains("- mita")) { nameColor = "mita"; }
                    if (noteLow.Contains("// mitakind")  || noteLow.Contains("- mitakind")) { nameColor = "kindmita"; }
                    if (noteLow.Contains("// mitacap")   || noteLow.Contains("- mitacap"))  { nameColor = "cap"; }
                    if (noteLow.Contains("// mitabroke") || noteLow.Contains("- mitabroke")) { nameColor = "brokemita"; }
                    if (noteLow.Contains("// mitashorthairs") || noteLow.Contains("- mitashorthairs")) { nameColor = "shorthairs"; }
                    if (noteLow.Contains("// mitaghost") || noteLow.Contains("- mitaghost")) { nameColor = "ghost"; }
                    if (noteLow.Contains("// mitadream") || noteLow.Contains("- mitadream")) { nameColor = "dreammita"; }
                    if (noteLow.Contains("// mila") || noteLow.Contains("- mila")) { nameColor = "mila"; }
                    if (noteLow.Contains("// lamping") || noteLow.Contains("- lamping")) { nameColor = "lampinman"; }
                    if (noteLow.Contains("// mitafon") || noteLow.Contains("- mitafon")) { nameColor = "mitafon"; }

                    // The trailing comment is cut from the localized text, and " //" is tried
                    // first so the leading space goes with the comment, not the text. This runs
                    // only on lines whose Russian text has a slash.
                    if (noteLOC.IndexOf(" //") >= 0)
                    {
                        comment = noteLOC.Substring(noteLOC.IndexOf(" //"), noteLOC.Length - noteLOC.IndexOf(" //"));
                        noteLOC = noteLOC.Substring(0, noteLOC.IndexOf(" //"));
                    }
                    else if (noteLOC.IndexOf("//") >= 0)
                    {
                        comment = noteLOC.Substring(noteLOC.IndexOf("//"), noteLOC.Length - noteLOC.IndexOf("//"));
                        noteLOC = noteLOC.Substring(0, noteLOC.IndexOf("//"));
                    }
                }

                // A speaker tag line with nothing before its "//" leaves noteLOC empty, so it
                // produces no case.
                if (noteLOC != "" && nameColor != "not")
                {
                    if (noteLOC.Contains("[player]"))
                    {
                        noteLOC = noteLOC.Replace("[player]", "<color=silver>[player]</color>");
                    }                    

                    GameObject newCase = Instantiate(prefabSoundCase, prefabSoundCase.transform.parent);

                    if (nameColor == "mita")       { nameColorToEdit = colorsPerson[0]; }
                    if (nameColor == "player")     { nameColorToEdit = colorsPerson[1]; }
                    if (nameColor == "kindmita")   { nameColorToEdit = colorsPerson[2]; }
                    if (nameColor == "cap")        { nameColorToEdit = colorsPerson[3]; }
                    if (nameColor == "brokemita")  { nameColorToEdit = colorsPerson[4]; }
                    if (nameColor == "shorthairs") { nameColorToEdit = colorsPerson[5]; }
                    if (nameColor == "ghost")      { nameColorToEdit = colorsPerson[6]; }
                    if (nameColor == "dreammita")  { nameColorToEdit = colorsPerson[7]; }
                    if (nameColor == "mila")       { nameColorToEdit = colorsPerson[8]; }
                    if (nameColor == "lampinman")  { nameColorToEdit = colorsPerson[9]; }
                    if (nameColor == "mitafon")    { nameColorToEdit = colorsPerson[10]; }

                    // The case gets two indices: i + 1 is the line number and the audio file name,
                    // and objectsCases.Count is its position in the list, which PlayDialogue uses.
                    newCase.GetComponent<Location_CaseSound>().StartComponent(this, location.ToString(), yPosition, i + 1, this.objectsCases.Count, noteLOC, comment, nameColor, nameColorToEdit);
                    objectsCases.Add(newCase);

                    // Cases are stacked 35 units apart starting at -5. With 3 cases yPosition ends
                    // at -110, so the content height set below is 115.
                    yPosition = yPosition - 35;
                }
            }
        }

        if (panelOtherSounds) //если нужно отобразить другие звуки
        {
            OtherSoundsCreate();
        }

        CasesUpdateInterface();
        prefabSoundCase.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(prefabSoundCase.transform.parent.GetComponent<RectTransform>().sizeDelta.x, -yPosition + 5);
    }

    //==================================================================================

    public void PlayDialogue(int index, int indexCase) //включение воспроиведния выбранного в кейсе со звуком dialogue/включает обработку воспроиведения и интерфейс кейса о том, что именно это кейс сейчас включает звук
    {
        // Clears the one-time flag so that a manual click during sequential mode resumes
        // auto-advance.
        playOrderOneTime = false;
        soundPlayIndexCase = indexCase;
        // The previous case is stopped before casePlay is replaced. Auto-scroll is armed only when
        // there was a previous case.
        if (casePlay != null) //отключаем анимацию проигрывания у предыдущего кейса, и его линию прогресса проигрывания таймлайна
        {
            casePlay.AnimationBlinkStop();
            casePlay.SetAmountPlay(0.0f);
            if (lookSound) //если стоит эта галочка, то запускаем таймер движения панели к звуку
            {
                timeLookSoundMove = 0.5f;
            }
        }
        if (caseOtherPlay != null)//отключаем анимацию проигрывания у предыдущего другого кейса, и его линию прогресса проигрывания таймлайна
        {
            caseOtherPlay.AnimationBlinkStop();
            caseOtherPlay.SetAmountPlay(0.0f);
            caseOtherPlay = null;
        }
        casePlay = objectsCases[indexCase].GetComponent<Location_CaseSound>();
        textIndexSound.text = index.ToString();

        // The player waits while the clip loads, so Update does not take the silence for the end
        // of this clip and move on again. PlaySound turns it back on.
        soundPlay = false;
        StartCoroutine(LoadVoiceFileNow(index));        
    }

    //Загрузка аудиофайла с индексом (имя файла) index в папке с текущей локацией
    IEnumerator LoadVoiceFileNow(int index)
    {
        string path = Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + index.ToString() + ".ogg";

        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(path, AudioType.OGGVORBIS))
        {
            yield return www.SendWebRequest();
            bool error = false;

            // Any failed result is reported and nothing plays; the previous clip state stays as it
            // is.
            if (www.result == UnityWebRequest.Result.ProtocolError) //файла не существует
            {
                Main.Error("ProtocolError: Not found - voice file"); //выводим отчёт об ошибке
                error = true;
                
            }
            if (www.result == UnityWebRequest.Result.DataProcessingError) //ошибка обработки
            {
                Main.Error("DataProcessingError: Not found - voice file");
                error = true;
            }
            if (www.result == UnityWebRequest.Result.ConnectionError) //ошибка подключения
            {
                Main.Error("ConnectionError: Not found - voice file");
                error = true;
            }

            if (!error)
            {
                PlaySound(DownloadHandlerAudioClip.GetContent(www));
            }            
        }
    }

    //Воспроиведение выбранного снаружи звука - звука в плеере
    public void PlaySound(AudioClip sound)
    {
        // The one-time flag is left as it is: PlayDialogue clears it, and DragDrop sets it after
        // that, so a dropped file plays once although its clip reaches PlaySound a frame later.

        //Включение плеера
        soundPlay = true;
        soundSlider.value = 0.0f;
        soundSlider.maxValue = sound.length;

        audioSource.clip = sound;
        audioSource.Play();

        buttonPlay.sprite = spriteButtonLocationOn;
        buttonPlay.transform.GetChild(0).GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 1f);
        buttonPlay.GetComponent<Interface_Button>().ColorChange(new Color(0.6f, 1.0f, 0.0f, 1f));

        buttonPause.sprite = spriteButtonLocationOff;
        buttonPause.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        buttonPause.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f, 1f));
    }

    //==================================================================================

    //Заменить файл на выбранный файл (загрузить новый файл)
    public void SoundNewLoad(string oldPosition, int indexSound) //если мы выбрали файл из другой директории, то его нужно переместить в нужную папку и добавить в список
    {
        // The target name is always "<index>.ogg", and it overwrites any existing recording for
        // that line.
        string newPosition = Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + indexSound+".ogg";

        if (!typeAddFile) //если устновлен режим "ведалять"
        {
            File.Copy(oldPosition, newPosition, true);
        }
        else //если установлен режим "просто переместить/заменить"
        {
            // A file that cannot be opened exclusively is copied instead of moved, so the source
            // stays where it is.
            if (IsFileLocked(oldPosition)) //но в той папке, откуда замещаем - есть файл с таким именем, который в использовании
            {
                File.Copy(oldPosition, newPosition, true); //копируем вместо перемещения
            }
            else
            {
                if (File.Exists(newPosition)) //удаляем там, куда перемещяем, если там уже есть файл
                {
                    File.Delete(newPosition);
                }
                File.Move(oldPosition, newPosition); //перемещаем туда
            }
        }
                
        CasesUpdateInterface();
    }

    //Замена местоположением файлов со звуками друг на друга (или заменить или со другой папки)
    public void ReplaceSound(string _nameLocation, int _index)
    {
        // Swapping takes two clicks: the first stores the source, and the second performs the move
        // into _index.
        if (!Main.replaceSound) //это клик 1 раза
        {
            Main.replaceSound = true; //запускаем режим ожидания выбора места файла для замены
            soundReplaceLocation = _nameLocation; //запоминаем откуда замостить
            soundReplaceIndex = _index;
        }
        else //режим ожидания выбора места файла для замены - есть, производим замену
        {
            Main.replaceSound = false;
            
            // The first click passes index -1 for an "other" file and uses soundReplaceLocation as
            // its file name.
            if (soundReplaceIndex != -1) //мы замещаем файл другим файлом, в текущем языке
            {
                // A case swapped with itself, or one whose recording is gone, has nothing to move.
                if (soundReplaceIndex != _index && File.Exists(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + soundReplaceIndex.ToString() + ".ogg"))
                {
                    bool reChange = false;
                    if (File.Exists(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + _index.ToString() + ".ogg"))
                    {
                        reChange = true;
                        // An existing target is parked under the relative name "re" so the two files
                        // can swap. The name resolves against the process working directory.
                        File.Move(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + _index.ToString() + ".ogg", "re");
                    }
                    File.Move(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + soundReplaceIndex.ToString() + ".ogg", Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + _index.ToString() + ".ogg");
                    if (reChange)
                    {
                        File.Move("re", Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + soundReplaceIndex.ToString() + ".ogg");
                    }
                }
            }
            else //мы замещаем файл файлом из другой папки
            {
                // The "other" case is removed before its file is renamed into a dialogue slot, in
                // place of the slot's own recording, if it has one.
                OtherSoundUseNormal(soundReplaceLocation);
                if (File.Exists(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + _index.ToString() + ".ogg")) //удаляем там, куда перемещяем, если там уже есть файл
                {
                    File.Delete(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + _index.ToString() + ".ogg");
                }
                File.Move(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + soundReplaceLocation, Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + _index.ToString() + ".ogg");
            }
            soundReplaceLocation = null;
            // The stored index resets to 0, not -1. The next first click overwrites it anyway.
            soundReplaceIndex = 0;
        }
        transform.Find("ReplaceSound").gameObject.SetActive(Main.replaceSound);

        CasesUpdateInterface();
    }

    public void ReplaceSoundCancel() //замена - отмена
    {
        Main.replaceSound = false;
        soundReplaceLocation = null;
        soundReplaceIndex = 0;
        transform.Find("ReplaceSound").gameObject.SetActive(false);
        CasesUpdateInterface();
    }

    //==================================================================================

    public void PlayOtherSound(string _nameFile, Location_CaseSoundOther _case) //Проиграть выбранный звук в другие звуки
    {        
        // -1 keeps Update from auto-advancing after an "other" sound ends.
        soundPlayIndexCase = -1; //у нас проигрывается другой звук, поэтому обнуляем, чтобы в update не воспроизводился другие звуки

        if (caseOtherPlay != null)
        {
            caseOtherPlay.AnimationBlinkStop();
            caseOtherPlay.SetAmountPlay(0.0f);
        }
        if (casePlay != null) //отключаем проигрывание анимации у предыдущего кейса, и его линию прогресса проигрывания таймлайна
        {
            casePlay.AnimationBlinkStop();
            casePlay.SetAmountPlay(0.0f);
            casePlay = null;
        }
        caseOtherPlay = _case;
        textIndexSound.text = "---";
        
        StartCoroutine(LoadOtherVoiceFileNow(_nameFile));
    }

    IEnumerator LoadOtherVoiceFileNow(string _nameFile)//Загрузка аудиофайла с именем _nameFile в папке с текущей локацией и включение воспроиведения
    {
        string path = Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString() + "/" + _nameFile;

        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(path, AudioType.OGGVORBIS))
        {
            yield return www.SendWebRequest();
            bool error = false;

            if (www.result == UnityWebRequest.Result.ProtocolError) //файла не существует
            {
                Main.Error("ProtocolError: Not found - voice file"); //выводим отчёт об ошибке
                error = true;

            }
            if (www.result == UnityWebRequest.Result.DataProcessingError) //ошибка обработки
            {
                Main.Error("DataProcessingError: Not found - voice file");
                error = true;
            }
            if (www.result == UnityWebRequest.Result.ConnectionError) //ошибка подключения
            {
                Main.Error("ConnectionError: Not found - voice file");
                error = true;
            }

            if (!error)
            {
                PlaySound(DownloadHandlerAudioClip.GetContent(www));
            }
        }
    }

    //==================================================================================

    public void DragDrop(string file, Vector2 position) //сброс файа в него (drad n drop)
    {
        if (objectsCases != null && objectsCases.Count > 0)
        {
            for (int i = 0; i < objectsCases.Count; i++)
            {
                // A drop hits a case when its y lies between the case's world top and 30 units
                // below it. Only the first match is used.
                if (position.y <= objectsCases[i].GetComponent<RectTransform>().position.y && position.y >= objectsCases[i].GetComponent<RectTransform>().position.y - 30)
                {
                    SoundNewLoad(file, objectsCases[i].GetComponent<Location_CaseSound>().index);
                    objectsCases[i].GetComponent<Location_CaseSound>().ClickPlay();
                    // This is set after ClickPlay so that this single playback does not chain into
                    // the next line.
                    playOrderOneTime = true;
                    return;
                }
            }
        }
    }

    //==================================================================================

    public void ButtonStop() //кнопка - СТОП - остановка воспроиведения
    {        
        soundPlay = false;
        soundSlider.value = 0;
        audioSource.Stop();

        buttonPlay.sprite = spriteButtonLocationOff;
        buttonPlay.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        buttonPlay.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f, 1f));

        buttonPause.sprite = spriteButtonLocationOff;
        buttonPause.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        buttonPause.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f, 1f));
    }

    public void ButtonPause() //кнопка - pause - пауза проигрывания
    {
        // Pause keeps audioSource.time, so ButtonPlay resumes from the same point, while Stop
        // rewinds.
        soundPlay = false;
        audioSource.Pause();

        buttonPause.sprite = spriteButtonLocationOn;
        buttonPause.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        buttonPause.GetComponent<Interface_Button>().ColorChange(new Color(0.6f, 1.0f, 0.0f, 1f));

        buttonPlay.sprite = spriteButtonLocationOff;
        buttonPlay.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        buttonPlay.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f, 1f));
    }

    public void ButtonPlay() //кнопка - play - воспроиведения
    {
        soundPlay = true;
        audioSource.Play();

        buttonPlay.sprite = spriteButtonLocationOn;
        buttonPlay.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        buttonPlay.GetComponent<Interface_Button>().ColorChange(new Color(0.6f, 1.0f, 0.0f, 1f));

        buttonPause.sprite = spriteButtonLocationOff;
        buttonPause.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        buttonPause.GetComponent<Interface_Button>().ColorChange(new Color(0.5f, 0.5f, 0.5f, 1f));
    }

    //==================================================================================

    private void OtherSoundsCreate() //создание кейсов со-звуков, которые не определены диалогам в текущей локации
    {        
        // Lists the .ogg files in the location folder whose base name matches no case index; these
        // are the "other" sounds.
        if (Main.location != -1)
        {
            OtherSoundsClear();

            string[] soundFiles = Directory.GetFiles(Main.mainPathData + "LanguagesVoice/" + Main.nameFolderVoice + "/LocationDialogue Location" + Main.location.ToString(), "*.ogg");
            List<string> soundFilesList = new List<string>();
            for (int i = 0; i < soundFiles.Length; i++)
            {
                // Only the bare file name is kept, whatever separator Directory.GetFiles uses.
                soundFiles[i] = Path.GetFileName(soundFiles[i]);
                soundFilesList.Add(soundFiles[i].Replace(".ogg", ""));
            }
            // Names are sorted as strings, so "10" comes before "9".
            soundFilesList.Sort();
            string[] soundFilesNumber = soundFilesList.ToArray();

            int yPosition = -5;
            for (int i = 0; i < soundFilesNumber.Length; i++) //перебираем все звуки в языке
            {
                bool exists = false;
                string text = soundFilesNumber[i];
                for (int u = 0; u < objectsCases.Count; u++)
                {
                    // The comparison is textual, so "007" does not match index 7 and is listed as
                    // other.
                    if (objectsCases[u].GetComponent<Location_CaseSound>().index.ToString() == text) //если звук принадлежит одному из кейсов со звуком, то он не другой
                    {                        
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    GameObject other = Instantiate(prefabSoundOtherCase, prefabSoundOtherCase.transform.parent);
                    other.GetComponent<Location_CaseSoundOther>().StartComponent(this, text);
                    other.GetComponent<RectTransform>().anchoredPosition = new Vector2(other.GetComponent<RectTransform>().anchoredPosition.x, yPosition);
                    objectsCasesOther.Add(other);

                    yPosition = yPosition - 35;
                }
            }
            prefabSoundOtherCase.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(prefabSoundOtherCase.transform.parent.GetComponent<RectTransform>().sizeDelta.x, -yPosition + 5);
        }        
    }

    private void OtherSoundsClear() //очистка кейсов со-звуков
    {
        if (objectsCasesOther == null)
        {
            objectsCasesOther = new List<GameObject>();
        }
        else
        {
            for (int i = 0; i < objectsCasesOther.Count; i++)
            {
                if (objectsCasesOther[i] != null)
                {
                    Destroy(objectsCasesOther[i]);
                }
            }
            objectsCasesOther.Clear();
        }        
    }

    private void OtherSoundsPositionsUpdate() //пересчёт позиций объектов со-звуками
    {
        int yPosition = -5;
        for (int i = 0; i < objectsCasesOther.Count; i++)
        {
            objectsCasesOther[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(objectsCasesOther[i].GetComponent<RectTransform>().anchoredPosition.x, yPosition);
            yPosition = yPosition - 35;
        }
        prefabSoundOtherCase.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(prefabSoundOtherCase.transform.parent.GetComponent<RectTransform>().sizeDelta.x, -yPosition + 5);
    }    

    /// <summary>
    /// Removes the first matching other case and closes the gap by restacking the others.
    /// </summary>
    private void OtherSoundUseNormal(string _nameFile) //удалить файл с dialogue из кейсов со страннами звуками, когда этот файл замостили на файл в активных кейсах со звуками
    {
        if (objectsCasesOther.Count > 0)
        {
            for (int i = 0; i < objectsCasesOther.Count; i++)
            {
                if (objectsCasesOther[i].GetComponent<Location_CaseSoundOther>().nameFile == _nameFile)
                {
                    Destroy(objectsCasesOther[i]);
                    objectsCasesOther.RemoveAt(i);
                    OtherSoundsPositionsUpdate();
                    return;
                }
            }
        }
    }

    //==================================================================================

    public void ButtonEditText() //кнопка - открыть режим редактирования текста
    {
        editText = !editText;

        objectEditText.SetActive(editText);
        Main.ButtonPose(buttons[2], editText);

        if (objectsCases != null && objectsCases.Count > 0)
        {
            for (int i = 0; i < objectsCases.Count; i++)
            {
                objectsCases[i].GetComponent<Location_CaseSound>().TextEdit(editText);
            }
        }

        if (editText)
        {
            buttons[2].transform.GetChild(0).GetComponent<Image>().sprite = icons[1];
        }
        else
        {
            buttons[2].transform.GetChild(0).GetComponent<Image>().sprite = icons[0];

            // Saving rereads the file and replaces only the lines that have cases, using index - 1
            // as the line number. Lines without a case keep their text.
            string[] strLine = File.ReadAllLines(Main.mainPathData + "Languages/" + Main.nameFolderLanguage + "/LocationDialogue Location" + Main.location.ToString() + ".txt");
            if (objectsCases != null && objectsCases.Count > 0)
            {
                for (int i = 0; i < objectsCases.Count; i++)
                {
                    strLine[objectsCases[i].GetComponent<Location_CaseSound>().index - 1] = objectsCases[i].GetComponent<Location_CaseSound>().GetText();
                }
            }

            // The lines are joined with "\n", and WriteLine adds one final newline.
            string text = "";
            for (int i = 0; i < strLine.Length; i++)
            {
                if (i != strLine.Length - 1)
                {
                    text = text + strLine[i] + "\n";
                }
                else
                {
                    text = text + strLine[i];
                }
            }
            using (StreamWriter outputFile = new StreamWriter(Main.mainPathData + "Languages/" + Main.nameFolderLanguage + "/LocationDialogue Location" + Main.location.ToString() + ".txt"))
            {
                outputFile.WriteLine(text);
            }
        }

        CasesUpdateInterface();
    }

    public void ButtonOrder() //кнопка - участвовать в режиме "последовательного воспроиведения звуков"
    {
        playOrder = !playOrder;
        Main.ButtonPose(buttons[0], playOrder);
    }

    public void ButtonOtherSounds() //кнопка - отобразить панель других странных звуков, которых нет в кейсах звуков с dialogue в текущей локации
    {
        panelOtherSounds = !panelOtherSounds;
        Main.ButtonPose(buttons[1], panelOtherSounds);        
        rectPanelOtherSounds.gameObject.SetActive(panelOtherSounds);
        if (panelOtherSounds)
        {
            // Narrows the dialogue panel by 202 and shifts it right by 101 to make room for the
            // other-sounds panel.
            rectPanelDialogues.sizeDelta = new Vector2(-202, -114);
            rectPanelDialogues.anchoredPosition = new Vector2(+101, -32);
            OtherSoundsCreate();
        }
        else
        {
            rectPanelDialogues.sizeDelta = new Vector2(0, -114);
            rectPanelDialogues.anchoredPosition = new Vector2(0, -32);
            OtherSoundsClear();
        }
    }

    public void ButtonShowCase() //кнопка обновление стрелочки с диалогом звука в плеере
    {
        timeLookSoundMove = 0.5f;
        if (casePlay != null)
        {
            casePlay.AnimationBlink();
        }
    }

    public void ButtonLookSound() //кнопка - режим когда при проигрывании звука идёт возможность следить плеера
    {
        lookSound = !lookSound;
        Main.ButtonPose(buttons[3], lookSound);
    }

    public void ButtonTypeAddFile() //кнопка - как добавлять грг-н-дропом файлы, move - перемещать или кого просто - затирать - delete
    {
        typeAddFile = !typeAddFile;
        if (typeAddFile)
        {            
            buttons[4].transform.Find("Icon").GetComponent<Image>().sprite = icons[3];
        }
        else
        {
            buttons[4].transform.Find("Icon").GetComponent<Image>().sprite = icons[2];
        }
    }

    //==================================================================================

    protected virtual bool IsFileLocked(string _positionFile) //занят ли файл?
    {
        FileInfo file = new FileInfo(_positionFile);
        try
        {
            // An exclusive open fails with an IOException while another process holds the file. A
            // missing file also counts as locked here, because FileNotFoundException is an
            // IOException.
            using (FileStream stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
            {
                stream.Close();
            }
        }
        catch (IOException)
        {
            return true;
        }

        return false;
    }

    //==================================================================================
}
