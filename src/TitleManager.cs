using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Title screen: a new player goes on to the opening, a player with saved data to home.
/// </summary>
public class TitleManager : MonoBehaviour
{
    void Start()
    {
        SoundManager.Instance.PlayTitleBGM();
    }

    /// <summary>
    /// タイトルをタップした時の処理
    /// </summary>
    public void PushStartButton()
    {
        SoundManager.Instance.PlayPushStartSE();
        if (!ES2.Exists("playerData"))
        {
            SceneManager.LoadScene("OpeningScene");
        }
        else
        {
            SceneManager.LoadScene("HomeScene");
        }
    }
}
