/*
 * Persistent pause menu for VR: pressing the right controller's A or B button toggles the menu
 * while the isStop preference is 1 and the screen fade is fully clear. Opening fades the menu in
 * over 0.5 s and then freezes time; closing resumes narration and time and fades the menu out.
 * _isClick blocks presses while a fade coroutine runs, and Btn_menu loads the Menu scene and
 * resets all flags three seconds later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private GameObject PointableCanvas_pause;
    [SerializeField] private CanvasGroup Pause_Menu;

    [SerializeField] private GameObject Pop_pause;
    [SerializeField] private GameObject Pop_end;

    [SerializeField] private GameObject Pop_setting;


    private bool _isPause;
    private bool _isClick;
    private bool _isMove;
    private bool _saveState;

    public bool _isStop;

    private GameObject ControllerRayInteractor;
    Transform canvas;

    IEnumerator cor_delay;

    private OVRScreenFadeCustom fade;
    private void Awake()
    {
        // Only the first instance survives scene loads; a later copy destroys itself so that one
        // menu handles input.
        if (FindObjectsOfType<PauseMenu>().Length == 1)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        Pause_Menu.DOFade(0, 0);
        Pause_Menu.blocksRaycasts= false;

        //처음 실행할때만 초기화
        if (PlayerPrefs.GetInt("isStop") == 0)
        {
            // isStop starts at 1, so the pause button works until the settings panel saves 2.
            PlayerPrefs.SetInt("isStop", 1);
        }
    }


    private void Update()
    {
        if (OVRInput.GetDown(OVRInput.Button.One, OVRInput.Controller.RTouch) || OVRInput.GetDown(OVRInput.Button.Two, OVRInput.Controller.RTouch))
        {
            if (PlayerPrefs.GetInt("isStop") == 1)
            {
                if(fade == null)
                {
                    fade = FindObjectOfType<OVRScreenFadeCustom>();
                }
                // Presses are ignored while the screen is fading or a previous open or close is
                // still animating; Delay_open and Delay_close clear _isClick.
                if (fade.getAlpha() <= 0f && !_isClick)
                {
                    if (!_isPause)
                    {
                        Open_Pause();
                        _isClick = true;
                        _isPause = true;
                        return;
                    }

                    if (_isPause)
                    {
                        // Close_Pause itself clears _isPause and starts the fade whose end resets
                        // _isClick.
                        Close_Pause();
                        _isClick = true;
                        return;
                    }
                }               
            }
        }
    }


    public void Btn_menu()
    {
        // _isMove stops repeated presses from starting a second scene load during the 3-second
        // window.
        if (!_isMove)
        {
            Pause_Menu.blocksRaycasts = false;
            _isMove = true;
            _isClick = true;
            StopAllCoroutines();
            // Time is restored first because the menu may have frozen it, and the WaitForSeconds
            // in the coroutines below would not advance at time scale 0.
            Time.timeScale = 1;

            SoundManager.GetInstance().gameObject.SetActive(false);
            // The sound object is deactivated at once, and the stop of all sounds runs 0.2 s later
            // in DelaySoundStop.
            StartCoroutine(DelaySoundStop());
            OVRScreenFadeCustom.instance.FadeOut(null);
            ScenesManager.GetInstance().LoadScene("Menu", null);

            Pause_Menu.DOFade(0, 2);

            StartCoroutine(Delay_move(3f));
        }
    }

    IEnumerator DelaySoundStop()
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.GetInstance().AllStop();
    }


    IEnumerator Delay_move(float time)
    {
        yield return new WaitForSeconds(time);
        _isMove = false;
        _isClick = false;
        _isPause = false;
        PointableCanvas_pause.SetActive(false);
        Pause_Menu.gameObject.SetActive(false);

        Pause_Menu.blocksRaycasts = false;
    }

    IEnumerator Delay_open(float time)
    {
        // Time is frozen only after the fade-in ends, since both the DOTween fade and this
        // WaitForSeconds use scaled time by default.
        Pause_Menu.DOFade(1, time);


        yield return new WaitForSeconds(time);
        Time.timeScale = 0;
        _isClick = false;

        Pause_Menu.blocksRaycasts = true;
    }

    public void Open_Pause()
    {
        PointableCanvas_pause.SetActive(true);
        Pause_Menu.gameObject.SetActive(true);


        Pop_pause.SetActive(true);
        Pop_end.SetActive(false);

        StartCoroutine(Delay_open(0.5f));

        if (SoundManager._instance != null)
        {
            SoundManager._instance.PauseNarr();
        }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
        {
            // Outside the Menu scene, the menu is placed 0.7 above and 0.2 along world Z from the
            // first object tagged Canvas, and the controller ray is shown; its earlier active
            // state is kept in _saveState so Close_Pause can restore it.
            canvas = GameObject.FindGameObjectsWithTag("Canvas")[0].GetComponent<Transform>();



            Transform trans = GameObject.Find("RightController").GetComponent<Transform>();
            // The ray object is the first child of RightController's second child.
            _saveState = trans.GetChild(1).gameObject.transform.GetChild(0).gameObject.active;

            trans.GetChild(1).gameObject.transform.GetChild(0).gameObject.SetActive(true);
            ControllerRayInteractor = trans.GetChild(1).gameObject.transform.GetChild(0).gameObject;

            this.gameObject.transform.position = canvas.position + new Vector3(0, 0.7f, 0.2f);
            this.gameObject.transform.rotation = canvas.rotation;
        }
        else
        {
            this.gameObject.transform.position = new Vector3(0.55f, 1f, 3.95f);
            this.gameObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }

    public void Close_Pause()
    {

        // Runs only when no fade is in progress; Update reaches this point with _isClick false.
        if (!_isClick) {
            Debug.Log("Close_Pause /_isClick: " + _isClick);
            if (SoundManager._instance != null)
            {
                SoundManager._instance.PlayNarr();
            }
            
            _isClick = true;
            cor_delay = Delay_close(0.5f);
            StartCoroutine(cor_delay);
            _isPause = false;

            if (ControllerRayInteractor != null)
            {
                ControllerRayInteractor.SetActive(_saveState);
            }
            // Time resumes at once, so the 0.5 s fade-out in Delay_close plays at normal speed.
            Time.timeScale = 1;
        }    
    }
    /// <summary>
    /// Overload that hides the menu at once, with no fade and without resuming narration or
    /// restoring the controller ray.
    /// </summary>
    public void Close_Pause(bool move)
    {
        PointableCanvas_pause.SetActive(false);
        Pause_Menu.gameObject.SetActive(false);
        Time.timeScale = 1;

        _isPause = false;
    }

    IEnumerator Delay_close(float time)
    {
        Pause_Menu.DOFade(0, time);
        Pause_Menu.blocksRaycasts = false;

        yield return new WaitForSeconds(time);
        Pause_Menu.gameObject.SetActive(false);
        PointableCanvas_pause.SetActive(false);

        // Clearing _isClick here lets the controller buttons toggle the menu again.
        _isClick = false;
    }

    /// <summary>
    /// Swaps the pause popup for the end popup; Close_closePop swaps them back.
    /// </summary>
    public void Open_closePop()
    {
        Pop_pause.SetActive(false);
        Pop_end.SetActive(true);
    }

    public void Close_closePop()
    {
        Pop_pause.SetActive(true);
        Pop_end.SetActive(false);
    }

    public void EndGame()
    {
        Application.Quit();
    }

    public void Btn_setting()
    {
        Pop_setting.SetActive(true);
    }
}
