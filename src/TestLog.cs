/*
 * Shows an on-screen debug message for two seconds. Log sets the text and restarts a polling
 * coroutine that shows the text object, waits, then hides it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TestLog : MonoBehaviour
{
    bool bLog;

    [SerializeField]
    TextMeshPro text;

    static TestLog _instance;

    IEnumerator cor;
    string sMsg = string.Empty;

    private void Awake()
    {
        cor = ShowLog();
        StartCoroutine(cor);
    }

    public static TestLog GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<TestLog>();
        }
        return _instance;
    }

    public void Log(string msg)
    {
        // Restarting the coroutine resets the two-second timer, so each new message gets its full
        // display time.
        if (cor != null)
        {
            StopCoroutine(cor);
            cor = null;
        }
        text.text = msg;
        bLog = true;
        cor = ShowLog();
        StartCoroutine(cor);
    }

    IEnumerator ShowLog()
    {
        // Polls once per physics step and ends once the object is no longer active.
        do
        {
            if (bLog)
            {
                text.gameObject.SetActive(true);
                yield return new WaitForSeconds(2f);
                bLog = false;
                text.gameObject.SetActive(false);
            }
            yield return new WaitForFixedUpdate();


        } while (gameObject.activeSelf);
    }
}
