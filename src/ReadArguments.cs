/*
 * Gates entry on command-line arguments: they are joined into one string, and if it contains
 * Start_Unity the screen fades out and the Menu scene loads; otherwise an error message is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadArguments : MonoBehaviour
{
    private string myText = "";

    public Text txt_msg;


    void Start()
    {
        this.ReadValue();
    }

    private void ReadValue()
    {
        string[] arguments = System.Environment.GetCommandLineArgs();

        foreach (string txt in arguments)
        {
            // Arguments are joined without separators, so a match can also span two adjacent
            // arguments.
            myText += txt;
        }
        
        if (myText.Contains("Start_Unity"))
        {
            this.gameObject.SetActive(false);
            txt_msg.text = "접근성 정보 확인중입니다";
            OVRScreenFadeCustom.instance.FadeOut(null);
            ScenesManager.GetInstance().LoadScene("Menu", null);

        }
        else
        {
            txt_msg.text = "올바르지 못한 접근입니다.\n ERROR : 31118";
        }
    }

    public void EndGame()
    {
        Application.Quit();
    }
}
