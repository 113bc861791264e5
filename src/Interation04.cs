/*
 * On start, plays four seated idle animations through CharacterManager, one per named character,
 * each at frame argument 50 with no completion callback.
 */
using UnityEngine;

public class Interation04 : MonoBehaviour
{
    void Start()
    {
        CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Sit_JA_Idle", "50", null, true);
        CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Sit_MIN_Idle", "50", null, true);
        CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Sit_DOL_Idle", "50", null, true);
        CharacterManager.GetInstance().PlayAniAtFrame("A_Common_Sit_YUN_Idle", "50", null, true);
    }

}
