/*
 * Shares a post made of text, a hashtag, a store link and an image through SocialConnector. Share
 * stores the text and link in fields and starts the _Share coroutine. That coroutine can hide
 * three on-screen objects, then captures a fresh screenshot, polls until the file exists, shares
 * it and restores the objects. _ShareKoteiImg instead attaches a fixed image from streaming
 * assets, or shares the text alone when that image is missing.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShareController : MonoBehaviour
{
    public string text;
    private string url;

    public void Share(string paramtext, bool isTaijin)
    {
        url = "https://play.google.com/store/apps/details?id=com.garsanor.gochabato";
        Debug.Log("url:" + url);

        text = paramtext;
        // A coroutine is needed because the capture finishes over later frames.
        StartCoroutine(_Share(isTaijin));
    }

    IEnumerator _Share(bool isTaijin)
    {
        GameObject ShareButton = null;
        GameObject CoinGetArea = null;
        GameObject BackButton = null;
        if(isTaijin == true)
        {
            ShareButton = GameObject.Find("ShareButton");
            CoinGetArea = GameObject.Find("CoinGetArea");
            BackButton = GameObject.Find("BackButton");
            ShareButton.SetActive(false);
            CoinGetArea.SetActive(false);
            BackButton.SetActive(false);

            // A single 0.1 second wait lets a frame render without the hidden objects, so they are
            // left out of the screenshot.
            yield return new WaitForSeconds(0.1f);
        }        
        // スクリーンショットのパス
        var imgPath = Application.persistentDataPath + "/gochaimage.png";

        // スクリーンショットを削除する
        File.Delete(imgPath);

        // スクリーンショットを撮る
        ScreenCapture.CaptureScreenshot("gochaimage.png");
        // 撮れるまで待つ
        while (true)
        {
            // ファイルがあるかどうか
            if (File.Exists(imgPath))
            {
                // Deleting the previous file before capturing is what makes this existence check
                // wait for the new image, not find the last one.
                break;
            }
            // Yielding null checks again once per frame.
            yield return null;
        }

        // スクリーンショットを付加してシェア
        var tweetText = text + "\n#ごちゃバト ";
        var tweetURL = url;
        SocialConnector.SocialConnector.Share(tweetText, tweetURL, imgPath);

        if(isTaijin == true)
        {
            // The objects are restored only when isTaijin is true, since only that path found and
            // hid them.
            ShareButton.SetActive(true);
            CoinGetArea.SetActive(true);
            BackButton.SetActive(true);
        }

    }

    IEnumerator _ShareKoteiImg()
    {
        // 固定画像のパス
        var imgPath = Application.streamingAssetsPath + "/GochaIcon.png";
        if (File.Exists(imgPath) == false)
        {
            var tweetText = text + "\n#ごちゃバト ";
            var tweetURL = url;
            SocialConnector.SocialConnector.Share(tweetText, tweetURL);

            yield return null;
        }
        else
        {
            // 固定画像を付加してシェア
            var tweetText = text + "\n#ごちゃバト ";
            var tweetURL = url;
            SocialConnector.SocialConnector.Share(tweetText, tweetURL,imgPath);

            yield return null;
        }
    }
}
