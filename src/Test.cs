/*
 * Debug buttons that send sample quiz, OX and narration calls, plus narration on and off toggles,
 * to the InteractionControl singleton.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	public void Btn1()
	{
		InteractionControl.GetInstance().CallQuiz("화재가 발생 했어요! 불이 난 것을 발견하면 어떻게 해야 할까요?", 
			"구경을 해요.|불이야! 하고 큰소리로 외쳐요.", "2", 4.7f);
	}

	public void Btn2()
	{
		InteractionControl.GetInstance().CallOX("화재신고 전화 번호는 911이다.", "2", 2.8f);
	}

	public void Btn3()
	{
		InteractionControl.GetInstance().CallNarr("민지", "알코올램프가 넘어졌어! 어떡해!", null);
	}

	public void Btn3_on()
    {
        InteractionControl.GetInstance().CallNarrOn();
    }

    public void Btn3_off()
    {
        InteractionControl.GetInstance().CallNarrOff();
    }
}
