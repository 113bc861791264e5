/*
 * Settings panel with a stop toggle: the button sprite and _isStop mirror the saved isStop
 * preference (1 means on, anything else off). Clicks flip only the local flag, save writes it back
 * as 1 or 2, and close discards the change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSetting : MonoBehaviour
{
    private PauseMenu sc_PauseMenu;


    private bool _isStop;


    [SerializeField] private Sprite[] img_stop;
    [SerializeField] private Image Btn_stop;

    void Start()
    {
        if(sc_PauseMenu == null)
        {
            sc_PauseMenu= FindObjectOfType<PauseMenu>();
            _isStop = sc_PauseMenu._isStop;
            // OnEnable is called by hand so the button reflects the saved value, overriding the
            // flag copied from PauseMenu just above.
            this.OnEnable();
        }
     

    }
    void OnEnable()
    {
        if(PlayerPrefs.GetInt("isStop") == 1)
        {
            Btn_stop.sprite = img_stop[0];
            _isStop = true;
            
        }
        else
        {
            Btn_stop.sprite = img_stop[1];
            _isStop = false;
        }
    }

    public void Click_Btn_stop()
    {
        if (_isStop)
        {
            Btn_stop.sprite = img_stop[1];
            _isStop = false;
        }
        else
        {
            Btn_stop.sprite = img_stop[0];
            _isStop = true;
        }
       
    }

    public void Click_Btn_close()
    {
        this.gameObject.SetActive(false);
        if (PlayerPrefs.GetInt("isStop") == 1)
        {
            _isStop = true;
        }
        else
        {
            _isStop = false;
        }
    }

    public void Click_Btn_save()
    {
        this.gameObject.SetActive(false);

        if (_isStop)
        {
            PlayerPrefs.SetInt("isStop", 1);
        }
        else
        {
            // 2 rather than 0 marks off, because PauseMenu treats 0 as unset and replaces it with
            // 1.
            PlayerPrefs.SetInt("isStop", 2);
        }

    }
}
