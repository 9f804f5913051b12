/*
 * Fetches two cross-promotion records from a remote endpoint at startup and shows them: a banner
 * image and a dialog with its own image and labels. Start keeps only the first instance across
 * scene loads and starts both request coroutines only when the network is reachable. Each request
 * posts a form, parses the JSON reply, stores the app link and starts a coroutine that downloads
 * the image and shows it. The static presentcrossPromo flag allows only one dialog at a time:
 * LoadDialogImage waits while it is set and then sets it, and RemoveDialogBox clears it. The click
 * handlers open the stored links.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class CrossPromo : MonoBehaviour
{

    private string promoImageAppLink;
    private string dialogAppLink;
    public UITexture promoImage;
    public GameObject dialogBox;
    public UITexture dialogBoxImage;

    public UILabel okButtonText;
    public UILabel cancelButtonText;
    public UILabel titleText;
    public UILabel appName;

    /// <summary>
    /// Static, so shared by all instances; true while a dialog is on screen.
    /// </summary>
    public static bool presentcrossPromo;


    /// <summary>
    /// Static, so it survives scene reloads: the first Start sets it and later copies destroy
    /// themselves.
    /// </summary>
    public static bool generatedOnce = false;

    public static CrossPromo _instance;

    // Use this for initialization
    void Start()
    {

        if (!generatedOnce)
        {

            _instance = this;

            // Keeps the object alive across scene loads, so the promo is not requested again in
            // each scene.
            DontDestroyOnLoad(gameObject);

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {

                StartCoroutine(GetPromoApps());
                StartCoroutine(GetDialogBox());

            }
            else {
                Debug.Log("no net");
            }
            // Set even when there was no network, so no later instance retries the requests.
            generatedOnce = true;
        }
        else
        {

            Destroy(this.gameObject);
        }

    }

    IEnumerator GetDialogBox()
    {
        string url = "http://dev.crosspromo.example/crosspromo/index.php/admin/dashboard/DialogueBox";
        WWWForm wForm = new WWWForm();
        wForm.AddField("bundle_id", "com.example.candygame");
        WWW w = new WWW(url, wForm);
        yield return w;
        // Only replies containing "app_url" are parsed, and they must carry every key read below;
        // any other reply leaves the link and labels unchanged and loads no image.
        if (w.text.Contains("app_url"))
        {
            IDictionary responseDic = (IDictionary) Json.Deserialize(w.text);
            string textureUrl = responseDic["promotion_image"].ToString();
            dialogAppLink = responseDic["app_url"].ToString();
            okButtonText.text = responseDic["app_download_text"].ToString();
            cancelButtonText.text = responseDic["app_cancel_text"].ToString();
            appName.text = responseDic["app_name"].ToString();
            titleText.text = responseDic["app_title"].ToString();

            StartCoroutine(LoadDialogImage(textureUrl));
            Debug.Log(w.text);
            
        }
    }

    IEnumerator LoadDialogImage(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        // Polls once per frame while another dialog is showing, so only one dialog is open at a
        // time.
        while (presentcrossPromo)
        {
            yield return 0;
        }
        dialogBox.SetActive(true);
        presentcrossPromo = true;
        dialogBoxImage.mainTexture = w.texture;
    }

    public void DialogAppUrlClick()
    {
        Application.OpenURL(dialogAppLink);
    }

    public void RemoveDialogBox()
    {
        // Clearing the flag lets a waiting LoadDialogImage show its dialog on the next frame.
        dialogBox.SetActive(false);
        presentcrossPromo = false;
    }


    IEnumerator GetPromoApps()
    {
        string url = "http://dev.crosspromo.example/crosspromo/index.php/admin/dashboard/promoImage";
        WWWForm wForm = new WWWForm();
        wForm.AddField("bundle_id", "com.example.talkingfriends");
        WWW w = new WWW(url, wForm);
        yield return w;
        if (w.text.Contains("app_url"))
        {
            IDictionary responseDicMain = (IDictionary)Json.Deserialize(w.text);
            string textureUrl = responseDicMain["promotion_image"].ToString();
            promoImageAppLink = responseDicMain["app_url"].ToString();

            StartCoroutine(LoadPromoImage(textureUrl));
            Debug.Log(w.text);
        }
    }


    IEnumerator LoadPromoImage(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        // Unlike the dialog, the banner appears as soon as its image arrives, with no flag to wait
        // on.
        promoImage.gameObject.SetActive(true);
        promoImage.mainTexture = w.texture;
    }

    public void PromoImageClick()
    {
        Application.OpenURL(promoImageAppLink);
    }
}
