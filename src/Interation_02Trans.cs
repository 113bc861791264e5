/*
 * Runs the steps of a road-crossing scene, each started by Interation_02 with a step key and a
 * completion callback. A step switches the input mode between controller ray, eye tracking and
 * hand raising. It then shows signs, a traffic light, a moving car, characters or a timed notice
 * banner. The stored callbackFunction is reached in different ways: at once for light changes,
 * after a delay for animations, and after a correct pick for the sign quiz. The delay and notice
 * coroutines are kept in fields and stopped before each restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class Interation_02Trans : MonoBehaviour
{



    [SerializeField] AudioSource audio_answer;
    [SerializeField] AudioClip[] clip_answer;
    [SerializeField] AudioSource audio_eft;
    [SerializeField] AudioClip[] clip_eft;



    [SerializeField] Interation_02Headset cs_Headset;

    [SerializeField] GameObject ControllerRayInteractor;
    public GameObject Particle_eyeTracking;
    [SerializeField] GameObject r_rainier_mesh;

    [SerializeField] MeshRenderer trafficlight;
    [SerializeField] Material[] trafficlight_red;
    [SerializeField] Material[] trafficlight_green;
    [SerializeField] GameObject obj_red;
    [SerializeField] GameObject obj_green;

    [SerializeField] GameObject EdgeGlow_signStare;
    [SerializeField] GameObject[] signOutline;
    [SerializeField] GameObject Canvas_col;


    [SerializeField] GameObject[] sign_outlines;

    [SerializeField] GameObject LeftRight;


    [SerializeField] GameObject Car_obj;
    [SerializeField] GameObject Car_obj_WheelFR;
    [SerializeField] GameObject Car_obj_WheelRR;
    [SerializeField] Collider Car_col;

    [SerializeField] Collider[] head_col;

    IEnumerator cor_delay;
    IEnumerator cor_notic;



    /// <summary>
    /// One-based number of the correct sign; SignQuizCall sets it and Sign_Select and oulineUnHover
    /// read it, so the matching signOutline index is answer - 1.
    /// </summary>
    int answer = 1;


    public System.Action callbackFunction;


    [SerializeField] GameObject CH_JaDoo;
    [SerializeField] GameObject CH_YunSeok;
    [SerializeField] Animator CH_YunSeok_ani;
    [SerializeField] DOTweenPath CH_YunSeok_do1;




    [Header("NOTIC")]
    [SerializeField] GameObject canvas_notic;
    [SerializeField] RectTransform img_notic;
    [SerializeField] Text txt_notic;


    public static Interation_02Trans _instance;
    public static Interation_02Trans GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<Interation_02Trans>();
        }

        return _instance;
    }

    /// <summary>
    /// The ray and r_rainier_mesh start hidden and every sign outline starts off until a step turns
    /// them on.
    /// </summary>
    void Start() {
        answer = 1;
        ControllerRayInteractor.SetActive(false);
        r_rainier_mesh.SetActive(false);
        Mode_selSign(false);
    }
    /// <summary>
    /// YunSeok runs along its DOTween path and turns to 133 degrees on Y between seconds 2 and 4.
    /// DelayScript stops the running animation at 3 s and completes the step at 4 s.
    /// </summary>
    void YunSeok_Appear() { 
        CharacterManager.GetInstance().PlayAniAtFrame("A_0202_Story01_YUN_01", "-1", null, true);
        CH_YunSeok_ani.SetBool("isRun", true);
        CH_YunSeok.SetActive(true);
        CH_YunSeok_do1.DOPlay();
        CH_YunSeok.transform.DORotate(new Vector3(0,133,0),2f).SetDelay(2f);
        StartCoroutine(DelayScript(3f));
    }
    IEnumerator DelayScript(float delay)
    {
        yield return new WaitForSeconds(delay);
        CH_YunSeok_ani.SetBool("isRun", false);
        yield return new WaitForSeconds(1f);
        callbackFunction();
    }
    /// <summary>
    /// Completes the step at once, then turns JaDoo to -180 degrees on local Y in 0.5 s and, 4.9 s
    /// later, to -65 degrees.
    /// </summary>
    IEnumerator JadooLotation() {
        callbackFunction();
        CH_JaDoo.transform.DOLocalRotate(new Vector3(0, -180, 0), 0.5f);
        yield return new WaitForSeconds(4.9f);
        CH_JaDoo.transform.DOLocalRotate(new Vector3(0, -65, 0), 0.5f);
    }


    /// <summary>
    /// The callback is stored before matching so every step can reach it. special2 must match
    /// exactly, and an unknown key does nothing and calls nothing. The stare, left-right, hand and
    /// road steps do not call the callback in this class; it stays in the public field.
    /// </summary>
    public void Interation_02(string special2,string explain, System.Action callback)
    {
        callbackFunction = callback;
        if (special2 == "2-1_1")
        {
            SignStareCall();
        }
        else if (special2 == "2-1_2")
        {
            SignQuizCall(explain);
        }
        else if (special2 == "2-2_1")
        {
            LeftRightCall();
        }
        else if (special2 == "2-2_2")
        {
            RaiseHandCall();
        }
        else if (special2 == "2-2_3")
        {
            RoadCall();
        }
        else if (special2 == "YunSeok_Appear")
        {
            YunSeok_Appear();
        }
        else if (special2 == "green")
        {
            Change_Light(true);
        }
        else if (special2 == "red")
        {
            Change_Light(false);
        }
        else if (special2 == "JadooLotate")
        {
            StartCoroutine(JadooLotation());
        }
    }

    /// <summary>
    /// Shows exactly one of the red and green light objects, then completes the step immediately.
    /// </summary>
    void Change_Light(bool green) { 
        if(green == true)
        {
            obj_red.SetActive(false);
            obj_green.SetActive(true);
        }
        else
        {
            obj_red.SetActive(true);
            obj_green.SetActive(false);
        }
        callbackFunction();
    }





    public void Sign_Hover(GameObject outline) {
        outline.SetActive(true);
    }
    public void Sign_Unover(GameObject outline) {
        outline.SetActive(false);
    }
    /// <summary>
    /// A match plays the correct animation and sounds, turns the ray and sign outlines off,
    /// restores Canvas_col and completes the step 1 s later through oulineUnHover. A miss only
    /// plays the sounds at index 1 and leaves the quiz open for another pick.
    /// </summary>
    public void Sign_Select(int selectNum) {
        if (answer == selectNum)
        {
            Debug.Log("정답");
            CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Correct_JA_01", "45", null, true);
            SoundAnswer(0);
            SoundEFT(0);
            ControllerRayInteractor.SetActive(false);
            StartCoroutine(oulineUnHover());
            Canvas_col.SetActive(true);
            Mode_selSign(false);
        }
        else
        {
            Debug.Log("오답");
            SoundAnswer(1);
            SoundEFT(1);
        }
    }

    IEnumerator oulineUnHover()
    {
        yield return new WaitForSeconds(1f);
        signOutline[answer - 1].SetActive(false);
        if (callbackFunction != null) { 
            callbackFunction();
        }
    }
    public void SignStareCall() {
        Mode_eyeTracking();
        EdgeGlow_signStare.SetActive(true);
    }
    /// <summary>
    /// explain must be the correct sign number as integer text, for example "2" makes the second
    /// sign right; int.Parse throws on anything else. Canvas_col stays off while the user picks.
    /// </summary>
    public void SignQuizCall(string aw)
    {
        answer = int.Parse(aw);
        Mode_select();
        Mode_selSign(true);
        Canvas_col.SetActive(false);


        // Restarting the delay drops any earlier one, which would otherwise turn the ray back on
        // before this step's 0.5 s pause ends.
        if (cor_delay != null) { StopCoroutine(cor_delay); }
        cor_delay = DelayRay(0.5f);
        StartCoroutine(cor_delay);
    }
    IEnumerator DelayRay(float delay)
    {
        ControllerRayInteractor.SetActive(false);
        yield return new WaitForSeconds(delay);
        ControllerRayInteractor.SetActive(true);
    }




    public void LeftRightCall() {
        LeftRight.SetActive(true);
        Mode_eyeTracking();
        Notic_pop("횡단보도의 왼쪽, 오른쪽을 살펴보세요.");
    }
    /// <summary>
    /// Hand mode turns the ray and eye-tracking particle off, then every collider in head_col is
    /// enabled.
    /// </summary>
    public void RaiseHandCall() {
        Mode_hand();
        for (int i = 0; i < head_col.Length; i++) { 
            head_col[i].enabled = true;
        }
        Notic_pop("횡단보도 앞에서 손을 들어보세요.");
    }
    public void RoadCall() {
        Mode_eyeTracking();
        ControllerRayInteractor.SetActive(false);
        StartCoroutine(CarAnimation());
        audio_eft.clip = clip_eft[2];
        audio_eft.Play();
        Notic_pop("자동차가 멈춰있는지 확인해보세요.");
    }
    /// <summary>
    /// Moves the car to local (18.5, 0, 1.75) over 3.6 s while both wheel tweens loop without end
    /// (-1). At 3.5 s the wheel tweens are killed, and only then is the car collider enabled.
    /// </summary>
    IEnumerator CarAnimation() {
        Car_obj.transform.DOLocalMove(new Vector3(18.5f,0,1.75f), 3.6f, false);
        Car_obj_WheelFR.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        Car_obj_WheelRR.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);

        yield return new WaitForSeconds(3.5f);

        Car_obj_WheelFR.transform.DOKill();
        Car_obj_WheelRR.transform.DOKill();

        Car_col.enabled = true;
        Particle_eyeTracking.SetActive(true);
    }
    /// <summary>
    /// Controller-ray mode turns the ray and r_rainier_mesh on, the eye-tracking particle off and
    /// cs_Headset off. Mode_eyeTracking is the inverse, and Mode_hand turns all three objects off
    /// while keeping cs_Headset enabled.
    /// </summary>
    void Mode_select() {
        ControllerRayInteractor.SetActive(true);
        Particle_eyeTracking.SetActive(false);
        r_rainier_mesh.SetActive(true);
        cs_Headset.enabled = false;
    }
    void Mode_eyeTracking() {
        ControllerRayInteractor.SetActive(false);
        Particle_eyeTracking.SetActive(true);
        r_rainier_mesh.SetActive(false);
        cs_Headset.enabled = true;
    }
    void Mode_hand()
    {
        ControllerRayInteractor.SetActive(false);
        Particle_eyeTracking.SetActive(false);
        r_rainier_mesh.SetActive(false);
        cs_Headset.enabled = true;
    }
    void Mode_selSign(bool select) {
        for (int i = 0; i < sign_outlines.Length; i++) {
            sign_outlines[i].SetActive(select);
        }
    }
    public void SoundEFT(int index)
    {
        audio_eft.clip= clip_eft[index];
        audio_eft.Play();
    }
    public void SoundAnswer(int index)
    {
        audio_answer.clip = clip_answer[index];
        audio_answer.Play();
    }
    /// <summary>
    /// Resets the banner to empty, transparent text and a zero-width image 260 high. It then opens
    /// the image to 100 units per character, for example 1500 for a 15-character message.
    /// </summary>
    void Notic_pop(string msg) {
        canvas_notic.SetActive(true);
        int textlen = msg.Length;
        txt_notic.text = "";
        // An earlier notice's animation and tweens stop, so they cannot shrink or hide this one.
        if (cor_notic != null) { StopCoroutine(cor_notic); }
        img_notic.DOKill();
        txt_notic.DOKill();
        txt_notic.DOFade(0, 0);
        img_notic.sizeDelta = new Vector2(0,260);
        cor_notic = NoticAni(textlen * 100, msg);
        StartCoroutine(cor_notic);
    }
    /// <summary>
    /// Total run is about 5.8 s; a new notice within that time stops this one and starts its own.
    /// </summary>
    IEnumerator NoticAni(int endvalue, string msg) {
        yield return new WaitForSeconds(0.5f);
        // Widens the image over 1 s, shows the text once it is open and holds it for 3 s. It then
        // fades the text, collapses the image and hides the canvas.
        img_notic.DOSizeDelta(new Vector2(endvalue, 260), 1, false);
        yield return new WaitForSeconds(1.2f);
        txt_notic.text = msg;
        txt_notic.DOFade(1, 0.5f);
        yield return new WaitForSeconds(3f);
        txt_notic.DOFade(0, 0.2f);
        yield return new WaitForSeconds(0.1f);
        img_notic.DOSizeDelta(new Vector2(0, 260), 1, false);
        yield return new WaitForSeconds(1f);
        canvas_notic.SetActive(false);
     }
}
