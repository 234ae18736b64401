/*
 * Drives a three-page help screen. Each button shows its own page, hides the other two and moves a
 * highlight frame onto itself, while Escape returns to the home scene. Start plays the home music
 * and places the frame on the first button, but sets no page visibility, so the page shown at
 * first comes from the scene's setup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HelpManager : MonoBehaviour
{
    public GameObject Help1Area;
    public GameObject Help2Area;
    public GameObject Help3Area;
    public GameObject Help1Button;
    public GameObject Help2Button;
    public GameObject Help3Button;
    public GameObject SelectFrame;
    // Start is called before the first frame update
    void Start()
    {
        SoundManager.Instance.PlayHomeBGM();
        SelectFrame.transform.position = Help1Button.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyUp fires only on the frame the key is released, so holding Escape loads the home
        // scene just once.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("HomeScene");
        }
    }
    public void PushHelp1Button()
    {
        SoundManager.Instance.PlayButtonSE();
        Help1Area.SetActive(true);
        Help2Area.SetActive(false);
        Help3Area.SetActive(false);
        SelectFrame.transform.position = Help1Button.transform.position;
    }
    public void PushHelp2Button()
    {
        SoundManager.Instance.PlayButtonSE();
        Help1Area.SetActive(false);
        Help2Area.SetActive(true);
        Help3Area.SetActive(false);
        SelectFrame.transform.position = Help2Button.transform.position;

    }
    public void PushHelp3Button()
    {
        SoundManager.Instance.PlayButtonSE();
        Help1Area.SetActive(false);
        Help2Area.SetActive(false);
        Help3Area.SetActive(true);
        SelectFrame.transform.position = Help3Button.transform.position;
    }
}
