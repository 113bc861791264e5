/*
 * Routes interaction requests to three scene components: quiz, O/X and narration calls go to the
 * InterationManager, multi-answer quizzes go to MultiQuizSystem, and image popups go to PopupImg.
 * Callers reach the scene's single instance through GetInstance, which looks it up on first use
 * and caches it in the static field.
 */
using UnityEngine;

public class InteractionControl : CommonRayInteract
{
    [SerializeField] InterationManager _interationManager;
    [SerializeField] MultiQuizSystem _MultiQuizSystem;
    [SerializeField] PopupImg _PopupImg;




    public static InteractionControl _instance;
    /// <summary>
    /// Returns the cached instance, or runs FindObjectOfType once to fill the cache, so only the
    /// first call pays for the scene search.
    /// </summary>
    public static InteractionControl GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<InteractionControl>();
        }

        return _instance;
    }



    public void CallQuiz(string text, string special1, string special2, float narrLen, System.Action callback = null)
    {
        _interationManager.Event_Quiz(text, special1, special2, narrLen, callback);
    }
    /// <summary>
    /// special1 comes last here as an optional argument, and it is passed on in that same position.
    /// </summary>
    public void CallOX(string text, string special2, float narrLen, System.Action callback = null, string special1 = "")
    {
        _interationManager.Event_OX(text, special2, narrLen, callback, special1);
    }
    public void CallOX_End(System.Action callback)
    {
        _interationManager.End_OX(callback);
    }


    public void CallNarr(string charaterName, string txt, System.Action callback = null) {
        _interationManager.EventNarr(charaterName, txt, callback);
    }
    public void CallNarrOn() {
        _interationManager.EventNarrIn();
    }
    public void CallNarrOff() {
        _interationManager.EventNarrOut();
    }


    public void CallMultiQuiz(string text,string special1, string special2, float narrLen, System.Action callback) {
        _MultiQuizSystem.MultiQuiz(text,special1, special2, narrLen, callback);
    }
    public void CallPopImg( string special1, System.Action callback) {
        _PopupImg.Popup_img(special1,callback);
    }
}
