/*
 * Runs quiz panels. Question rows load from the Resources JSON 51/51 into parents_data, and
 * QuizSet shows a row with typ 3 as multiple choice or typ 4 as an OX question. Choices come from
 * special1 split on '|', and special2 holds the 1-based number of the correct choice, which
 * BtnAnswer and Btn_OX compare against. Panels slide and fade with DOTween, right or wrong markers
 * are placed on the chosen button, and effect, result and narration clips play on two
 * AudioSources. Start loads the JSON and immediately opens one built-in multiple-choice question.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QuizManager : MonoBehaviour
{
	[SerializeField]
	private ParentsDataArray parents_data = new ParentsDataArray();
	/// <summary>
	/// Choices of the current multiple-choice question, in button order.
	/// </summary>
	public string[] answers;

	[SerializeField]
	private CanvasGroup canvasgroup;
	private RectTransform rect;
	[HeaderAttribute("Dialogue UI")]
	private float fadeTime = 1f;

	[HeaderAttribute("Choice Quiz UI")]
	[SerializeField]
	private CanvasGroup canvasgroup_quiz;
	[SerializeField]
	private GameObject multiple_choice;
	[SerializeField]
	private GameObject img_Blocking;
	[SerializeField]
	private Text txt_question;
	[SerializeField]
	private Text[] txt_answers;
	[SerializeField]
	private RectTransform[] btnRect;
	[SerializeField]
	private RectTransform img_O;
	[SerializeField]
	private RectTransform img_X;

	[HeaderAttribute("OX Quiz UI")]
	[SerializeField]
	private CanvasGroup canvasgroup_oxQuiz;
	[SerializeField]
	private GameObject Quiz_ox;
	[SerializeField]
	private Text txt_question_ox;
	[SerializeField]
	private GameObject img_Blocking_ox;
	[SerializeField]
	private GameObject img_O2;
	[SerializeField]
	private GameObject img_X2;

	[SerializeField]
	private AudioSource audioEFT;
	[SerializeField]
	private AudioSource audioNarr;

	[SerializeField]
	private AudioClip[] effectClip;
	[SerializeField]
	private AudioClip[] resultClip;

	public List<GameObject> items = new List<GameObject>();

	private int quizNum;
	/// <summary>
	/// 1-based number of the correct choice, parsed from special2.
	/// </summary>
	private int correct;

	void Start()
	{
		rect = gameObject.GetComponent<RectTransform>();
		LoadJson();
		// Uses the row format: two choices separated by '|', with "2" marking the second one as
		// correct.
		Event_Quiz("화재가 발생 했어요! 불이 난 것을 발견하면 어떻게 해야 할까요?", "구경을 해요.|불이야! 하고 큰소리로 외쳐요.", "2");
	}

	public void Event_Quiz(string text, string special1, string special2)
	{
		multiple_choice.SetActive(true);

		PanelFideIn(canvasgroup_quiz, rect);

		txt_question.text = text;
		answers = special1.Split('|');

		for (int i = 0; i < answers.Length; i++)
		{
			txt_answers[i].text = answers[i];
		}

		// The third button is hidden only when there are exactly two choices. txt_answers needs at
		// least as many entries as there are choices.
		btnRect[2].gameObject.SetActive(answers.Length != 2);

		correct = int.Parse(special2);
	}

	public void Event_OXQuiz()
	{

	}

	void LoadJson()
	{
		var ta = Resources.Load("51/51");
		// The asset must be a TextAsset whose JSON matches ParentsDataArray.
		parents_data = JsonUtility.FromJson<ParentsDataArray>((ta as TextAsset).text);
	}

	void initQuiz()
	{
		QuizSet(quizNum);
	}

	public void EX_Data()
	{
		// Overwrites the first row with a sample OX question, so parents must already hold at
		// least one row.
		parents_data.parents[0].index = 0;
		parents_data.parents[0].typ = 4;
		parents_data.parents[0].narr = "na_51_10_05";
		parents_data.parents[0].charName = "선생님";
		parents_data.parents[0].text = "화재신고 전화 번호는 911이다.";
		parents_data.parents[0].special1 = "";
		parents_data.parents[0].special2 = "2";

		QuizSet(0);
	}

	public void Btn_ExampleQuiz(int num)
	{
		quizNum = num;
		initQuiz();
	}

	private void QuizSet(int Num)
	{
		PanelFideIn(canvasgroup, rect);
		SoundEffectPlay(0);

		// Must be set before the switch, because the Interation methods read quizNum rather than
		// their parameter.
		quizNum = Num;

		img_Blocking.SetActive(false);
		img_O.gameObject.SetActive(false);
		img_X.gameObject.SetActive(false);

		// A row of any other typ gets only the panel fade and the opening sound.
		switch (parents_data.parents[Num].typ)
		{
			case 3:
				Interation_multipleChoice(Num);
				break;
			case 4:
				Interation_OX_Quiz(Num);
				break;
		}
	}

	private void Interation_multipleChoice(int num)
	{
		multiple_choice.SetActive(true);
		txt_question.text = parents_data.parents[quizNum].text;
		answers = parents_data.parents[quizNum].special1.Split('|');

		for (int i = 0, j = answers.Length; i < j; i++)
		{
			txt_answers[i].text = answers[i];
		}

		btnRect[2].gameObject.SetActive(answers.Length != 2);

		SoundNarrPlay(parents_data.parents[quizNum].narr);
		correct = int.Parse(parents_data.parents[quizNum].special2);
	}

	private void Interation_OX_Quiz(int num)
	{
		Quiz_ox.SetActive(true);
		img_Blocking_ox.SetActive(false);

		txt_question_ox.text = parents_data.parents[quizNum].text;
		SoundNarrPlay(parents_data.parents[quizNum].narr);
		correct = int.Parse(parents_data.parents[quizNum].special2);
	}

	public void BtnAnswer(int num)
	{
		// 정답 체크
		if (num == correct)
		{
			// The blocker is shown only after a right answer. After a wrong answer it stays off,
			// so the player can choose again.
			img_Blocking.SetActive(true);
			// num is 1-based, so button 2 maps to btnRect[1]. The marker is reparented to that
			// button and placed at its anchor.
			img_O.parent = btnRect[num - 1];

			img_O.gameObject.SetActive(true);
			img_X.gameObject.SetActive(false);
			img_O.anchoredPosition = new Vector2(0, 0);

			StartCoroutine(PannnelFadeOut(canvasgroup_quiz, rect, 1.0f));
			SoundResultPlay(0);
			SoundEffectPlay(1);
		}
		else
		{
			// The single X marker moves to each wrong pick, so only the latest wrong choice is
			// marked.
			img_X.parent = btnRect[num - 1];

			img_X.gameObject.SetActive(true);
			img_X.anchoredPosition = new Vector2(0, 0);
			SoundResultPlay(1);
			SoundEffectPlay(2);
		}
	}

	public void Btn_OX(int num)
	{
		if (num == correct)
		{
			img_Blocking_ox.SetActive(true);

			SoundResultPlay(0);
			SoundEffectPlay(1);
			// Fades the OX group, but slides this object's own rect, the same one used for the
			// multiple-choice panel.
			StartCoroutine(PannnelFadeOut(canvasgroup_oxQuiz, rect, 1.0f));
			img_O2.SetActive(true);
			img_X2.SetActive(false);

			StartCoroutine(ItemInOut(img_O2));
		}
		else
		{
			SoundResultPlay(1);
			SoundEffectPlay(2);
			img_O2.SetActive(false);
			img_X2.SetActive(true);

			StartCoroutine(ItemInOut(img_X2));
		}
	}

	private void PanelFideIn(CanvasGroup canvasgroup, RectTransform rect)
	{
		canvasgroup.alpha = 0;
		// Starts transparent at local z 1.52, then eases to anchored (0, 1) with an elastic
		// overshoot while alpha rises to 1 over fadeTime.
		rect.transform.localPosition = new Vector3(0, 0, 1.52f);
		rect.DOAnchorPos(new Vector2(0, 1.0f), fadeTime).SetEase(Ease.OutElastic);
		canvasgroup.DOFade(1, fadeTime);
	}

	IEnumerator PannnelFadeOut(CanvasGroup canvasgroup, RectTransform rect, float time)
	{
		// Waits, reverses the fade-in toward (0, 0), then waits again before deactivating. With
		// time and fadeTime both 1, the object turns off as the tweens end, 2 s after the call.
		yield return new WaitForSeconds(time);
		canvasgroup.alpha = 1;
		rect.transform.localPosition = new Vector3(0, 1, 1.52f);
		rect.DOAnchorPos(new Vector2(0, 0), fadeTime).SetEase(Ease.InOutQuint);
		canvasgroup.DOFade(0, fadeTime);

		yield return new WaitForSeconds(time);

		canvasgroup.gameObject.SetActive(false);
	}

	IEnumerator ItemInOut(GameObject item)
	{
		img_Blocking_ox.SetActive(true);

		item.transform.localScale = Vector3.zero;
		item.transform.DOScale(2, fadeTime).SetEase(Ease.OutBounce);
		yield return new WaitForSeconds(1.25f);
		item.transform.DOScale(0, fadeTime).SetEase(Ease.InQuad);
		// The blocker is removed 0.25 s into the shrink, so the last 0.75 s of that tween runs
		// with the blocker already off.
		yield return new WaitForSeconds(0.25f);
		img_Blocking_ox.SetActive(false);
	}

	IEnumerator ItemsAnimation()
	{
		foreach (var item in items)
		{
			item.transform.localScale = Vector3.zero;
		}

		// Each item starts its bounce 0.25 s after the previous one.
		foreach (var item in items)
		{
			item.transform.DOScale(1, fadeTime).SetEase(Ease.OutBounce);
			yield return new WaitForSeconds(0.25f);
		}
	}

	void showSequence()
	{

	}

	void hideSequence()
	{

	}

	public void SoundEffectPlay(int clipNum)
	{
		// Effect clip indices used here: 0 when a question opens, 1 for a right answer, 2 for a
		// wrong one.
		audioEFT.clip = effectClip[clipNum];
		audioEFT.Play();
	}

	public void SoundResultPlay(int r)
	{
		// Result clips share audioNarr with narration, so a result clip cuts off any narration
		// still playing.
		audioNarr.clip = resultClip[r];
		audioNarr.Play();
	}

	public void SoundNarrPlay(string nar)
	{
		audioNarr.clip = Resources.Load<AudioClip>("51/narr/" + nar);
		audioNarr.Play();
	}
}
