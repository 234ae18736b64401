/*
 * Shows one native video ad through the AdfurikunMovieNativeAdViewUtility object in the scene. On
 * the first Update it wires five callbacks and requests a load; load errors schedule retries, and
 * the other callbacks only log. PlayNatvie turns the NativeArea UI rect into a screen rect, gives
 * it to the utility and starts playback, so it needs that first Update to have run; hideNativeAd
 * hides the view.
 */
using UnityEngine;

public class AdMovieNativeManager : MonoBehaviour {

    private AdfurikunMovieNativeAdViewUtility adfuriMovieNativeUtilty;

    public GameObject NativeArea;

    bool initialized = false;

    bool loadNativeAd;

    /// <summary>
    /// Counts failed loads and is never reset, so retries stop for the life of this component after
    /// the fifth failure.
    /// </summary>
    int loadErrorCount;

    void Start(){
    }

    void loadMovieNative() {

        adfuriMovieNativeUtilty.loadMovieNativeAdView();
    }

    void Update() {
        if (!initialized) {
            initialized = true;
            
            GameObject obj = GameObject.Find("AdfurikunMovieNativeAdViewUtility");
            adfuriMovieNativeUtilty = obj.GetComponent<AdfurikunMovieNativeAdViewUtility>();
            adfuriMovieNativeUtilty.onLoadFinish = onLoadFinish;
            adfuriMovieNativeUtilty.onLoadError = onLoadError;
            adfuriMovieNativeUtilty.onPlayStart = onPlayStart;
            adfuriMovieNativeUtilty.onPlayFinish = onPlayFinish;
            adfuriMovieNativeUtilty.onPlayError = onPlayError;

            loadMovieNative();
        }
    }

    public void PlayNatvie(){

        float display_width = 800.0f;
        float display_height = 1280.0f;


        // temp is the NativeArea position in screen pixels with a bottom-left origin; the code
        // treats it as the rect's centre.
        Vector2 temp = RectTransformUtility.WorldToScreenPoint(GameObject.FindWithTag("MainCamera").GetComponent<Camera>(), NativeArea.transform.position);

        float width = NativeArea.GetComponent<RectTransform>().rect.width;
        float height = NativeArea.GetComponent<RectTransform>().rect.height;
        // Scales the rect size, not the position, from a fixed 800x1280 layout: a 1080x1920 screen
        // gives 1.35 and 1.5, turning a 400x300 rect into 540x450.
        float conv_width = Screen.width / display_width;
        float conv_height = Screen.height / display_height;

        float point_x = temp.x - (width * conv_width) / 2;
        // Flips to a top-left origin: with temp (540, 960) on that screen, point_y = 1920 - (960 +
        // 225) = 735 and point_x = 540 - 270 = 270.
        float point_y = Screen.height - (temp.y + (height * conv_height) / 2);

        adfuriMovieNativeUtilty.setMovieNativeAdView(
            point_x,
            point_y,
            width * conv_width,
            height * conv_height
        );


        adfuriMovieNativeUtilty.setMovieNativeAdViewFrame(
            point_x ,
            point_y,
            width * conv_width,
            height * conv_height
        );

        adfuriMovieNativeUtilty.playMovieNativeAdView();
    }

    void onLoadFinish(string appId) {
        Debug.Log("AdMovieNativeManager_onLoadFinish");
    }
    
    void onLoadError(string appId, string errcode) {
        Debug.Log("AdMovieNativeManager_onLoadError:"+errcode);
        loadErrorCount ++;
        if(loadErrorCount <5){
            // Invoke looks the method up by its name string, so renaming loadMovieNative breaks
            // the retry; errors 1 to 4 each schedule one retry after 0.5 s.
            Invoke("loadMovieNative",0.5f);
        }
    }
    
    void onPlayStart(string appId) {
        Debug.Log("AdMovieNativeManager_onPlayStart");
    }
    
    void onPlayFinish(string appId, bool isVideo) {
        Debug.Log("AdMovieNativeManager_onPlayFinish");
    }

    void onPlayError(string appId, string errorCode) {
        Debug.Log("AdMovieNativeManager_onPlayError:" + errorCode);
    }

    public void hideNativeAd(){
        adfuriMovieNativeUtilty.hideMovieNativeAdView();
    }

}
