/*
 * Holds per-character data and display switches for a safety-gear mission. Lists of GameObjects
 * are turned on or off to show the initial, missing, wrong or corrected gear, and the name tag is
 * shown only while the character's mission is not cleared. String tables supply popup, narration
 * and animation keys for each mission level, and SafetyMissionMgr calls these methods and reads
 * bMissionClear.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class SafetyEquip : MonoBehaviour
{
    /* 처음나오는 개수 : helmet, googgles, gloves, shoes */
    public GameObject[] initEquip;  

    public GameObject helmet;
    public GameObject googgles;
    public GameObject[] gloves;
    public GameObject[] shoes;

    /* 없어진 장비와 이름 */
    public GameObject[] missingEquip;
    public string missingEquipName;

    /* 의미없이 착용하는 장비 */
    public GameObject[] wrongEquip;

    /* 세트로 변경하는 장비 */
    public GameObject[] correctEquip;

    public GameObject objHair;

    public GameObject nameTag;

    public bool bMissionClear;

    public string[] popupMsg;

    public string[] narrMsg;

    public string[] narr;

    public string[] ani;

    public int nInteractCnt;
    private void Start()
    {
    }

    /// <summary>
    /// 처음 나오는 개수로 세팅
    /// </summary>
    public void SetInitEquip()
    {
        for (int i = 0; i < initEquip.Length; i++)
        {
            initEquip[i].SetActive(true);
        }

        // Hair is hidden only when the helmet is active after the initial gear is shown.
        if (helmet.activeSelf)
        {
            objHair?.SetActive(false);
        }
    }


    /// <summary>
    /// 미션실행
    /// </summary>
    public void InitMission()
    {
        bMissionClear = false;
    }


    void SetMissingEquip(bool state)
    {
        for (int i = 0; i < missingEquip.Length; i++)
        {
            missingEquip[i].SetActive(state);
        }
    }

    /// <summary>
    /// 장비를 착용안한 상황 활성화
    /// </summary>
    public void OnMissingEquip()
    {
        SetMissingEquip(true);

        if (helmet.activeSelf)
        {
            objHair?.SetActive(false);
        }
    }

    /// <summary>
    /// 상황 정답세팅
    /// </summary>
    public void OnCorrectEquip()
    {
        for (int i=0;i< wrongEquip.Length; i++)
        {
            wrongEquip[i].SetActive(false);
        }

        for(int i=0; i< correctEquip.Length; i++)
        {
            correctEquip[i].SetActive(true);
        }
    }

    /// <summary>
    /// 미션 캐릭터 이름표 on/off
    /// </summary>
    public void SetNameTag(bool state)
    {
        // A cleared character keeps its tag hidden even when state is true.
        if(state && !bMissionClear)
        {
            nameTag.SetActive(state);
        }
        else
        {
            nameTag.SetActive(false);
        }
    }

    public void ClickNameTag()
    {
        // Passing false makes the manager select this character and hide every tag.
        SafetyMissionMgr.GetInstance().SetNameTag(this,false);
    }

    public string GetMissingEquipName()
    {
        return missingEquipName;
    }

    public string GetPopupText(int idx)
    {
        return popupMsg[idx];
    }

    public string GetNarrText(int level)
    {
        // Levels are 1-based, so level 1 reads narrMsg[0]; GetNarr and GetAni follow the same
        // rule, while GetPopupText takes a 0-based index.
        return narrMsg[level-1];
    }

    public string GetNarr(int level)
    {
        return narr[level-1];
    }

    public string GetAni(int level)
    {
        return ani[level-1];
    }
}
