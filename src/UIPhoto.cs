/*
 * Drives the phone overlay that shows the latest photo, along with the global follower and trend
 * display. When PhotoManager raises its screenshot event, RefreshImg opens the phone, picks the
 * badges, and fills in the description and follower change. It also tweens the like count up from
 * zero. OnButtonPhoneBack closes the phone and tweens the shared follower count toward the new
 * total. Update shows or hides the trend panel as MainSceneManager's trend appears or clears, and
 * pauses both tweens during a global pause.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System.Globalization;
using UnityEngine.UI;

public class UIPhoto : MonoBehaviour
{
    [SerializeField]
    private GameObject phoneObject;
    [SerializeField]
    private Image photo;
    [SerializeField]
    private TextMeshProUGUI Likes;


    [SerializeField]
    private TextMeshProUGUI userName;
    [SerializeField]
    private TextMeshProUGUI description;
    [SerializeField]
    private TextMeshProUGUI followerText;
    [SerializeField]
    private TextMeshProUGUI name;

    [SerializeField]
    private float timePhoneIsUp;

    [SerializeField]
    private GameObject pauseMenu;

    [SerializeField]
    private TextMeshProUGUI GlobalUsername;
    [SerializeField]
    private TextMeshProUGUI GlobaFollowers;
    [SerializeField]
    private TextMeshProUGUI GlobalTimeTrend;
    [SerializeField]
    private TextMeshProUGUI GlobalTrend;
    [SerializeField]
    private TextMeshProUGUI GlobalTrendDescription;
    [SerializeField]
    private GameObject WholeObjectTrend;

    [SerializeField]
    private Image GoodPhoto;

    [SerializeField]
    private Image TrendPhoto;

    [SerializeField]
    private Image BadPhoto;

    /// <summary>
    /// Current tweened like value, written only by LikeTextSeter.
    /// </summary>
    protected float likes;

    Tweener DotweenonPhone;


    Tweener Dofollowersupdate;



    bool isoncooldownphoto;

    // check if we have taken a photo before
    bool phototaken;

    // cooldown time
    float cooldown;

    void OnEnable()
    {
        // Subscribes to screenshot events; OnDisable unsubscribes.
        PhotoManager.onScreeShotTaken += RefreshImg;

        // update the username
        userName.text = MainSceneManager.INSTANCE._instagramname;
        
        // The phone stays hidden until the first screenshot event arrives.
        phoneObject.SetActive(false);

        GlobalUsername.text = "@" + MainSceneManager.INSTANCE._instagramname;
        GlobaFollowers.text = MainSceneManager.INSTANCE._followers.ToString() + " followers";
    }

    void OnDisable()
    {
        PhotoManager.onScreeShotTaken -= RefreshImg;
    }

    string GetScreenShotName()
    {
        return string.Format("{0}/random.png", Application.dataPath);
    }

    // to refesh what is being show on the phone screen
    public void RefreshImg(Sprite sprite, ScriptableItem item, bool useSuccessDesc)
    {
        // show the phone
        phoneObject.SetActive(true);

        // Exactly one of the good and bad badges is visible at a time.
        GoodPhoto.gameObject.SetActive(useSuccessDesc);
        BadPhoto.gameObject.SetActive(!useSuccessDesc);


        if(MainSceneManager.INSTANCE.trendstuff != null)
        {
            // The trend badge shows only when the photographed item's category equals the active
            // trend's category.
            TrendPhoto.gameObject.SetActive(item.GetCategory() == MainSceneManager.INSTANCE.trendstuff.GetTrendCategory());
        }
        else
        {
            TrendPhoto.gameObject.SetActive(false);
        }
        

        

        // set the name
        name.text = "@" + MainSceneManager.INSTANCE._instagramname;

        // set the description
        description.text = useSuccessDesc ? item.GetSuccessDescription() : item.GetFailedDescription();

        // set the followers the user has gained from this photo
        int fdiff = Mathf.RoundToInt(MainSceneManager.INSTANCE._newfollowers - MainSceneManager.INSTANCE._followers);

        // The sign comes from this check for gains and from ToString for losses, so 120 new
        // against 100 current shows "+20 followers" and 95 against 100 shows "-5 followers".
        followerText.text = (fdiff > 0 ? "+" : "") +fdiff.ToString() + " followers";

        // Counts the likes up from 0 to the post's likes over 1 second through LikeTextSeter. The
        // reference is kept so Update can pause and resume it.
        DotweenonPhone = DOTween.To(LikeTextSeter, 0f, MainSceneManager.INSTANCE._mylikesonpost, 1f);

        // set the image sprite
        photo.sprite = sprite;
    }

    // update method
    private void Update()
    {
        if (MainSceneManager.INSTANCE._globalPause)
        {
            // Null-conditional because neither tween exists before the first photo or back press.
            // Returning early also freezes the countdown and trend panel.
            DotweenonPhone?.Pause();
            Dofollowersupdate?.Pause();
            return;
        }
        // Only seconds are shown, so a _trendend of 7.6 rounds to 8 and reads "00:08".
        GlobalTimeTrend.text = string.Format(CultureInfo.InvariantCulture, "00:{0:00}", Mathf.RoundToInt(MainSceneManager.INSTANCE._trendend));


		if (MainSceneManager.INSTANCE.trendstuff != null)
		{
            // This check makes the pop-in animation and text fill run once each time a trend
            // appears, not every frame.
            if (!WholeObjectTrend.activeInHierarchy)
            {

                WholeObjectTrend.SetActive(true);

                WholeObjectTrend.transform.localScale = Vector3.zero;

                WholeObjectTrend.transform.DOScale(new Vector3(1, 1, 0), 1f).SetEase(Ease.OutBack);

                GlobalTrendDescription.text = MainSceneManager.INSTANCE.trendstuff.GetTaskDescription();
                GlobalTrend.text = MainSceneManager.INSTANCE.trendstuff.GetTaskName();
            }

            
        }
		else
		{
            if (WholeObjectTrend.activeInHierarchy)
            {
                WholeObjectTrend.SetActive(false);
            }
            
		}

        DotweenonPhone?.Play();

        Dofollowersupdate?.Play();
    }

    // on phone back button pressed
    public void OnButtonPhoneBack()
    {
        phoneObject.SetActive(false);

        MainSceneManager.INSTANCE.phototaken = false;

        // update the followers text
        Dofollowersupdate = DOTween.To(FollowersSeter, MainSceneManager.INSTANCE._followers, Mathf.Max(0, MainSceneManager.INSTANCE._newfollowers), 1f);
        // The tween above runs from the current count to the new total, clamped at 0. This line
        // shows the starting value until the tween's first step overwrites it.
        GlobaFollowers.text = MainSceneManager.INSTANCE._followers.ToString() + " Followers";
    }

    void LikeTextSeter(float like)
    {
        likes = like;
        // The cast truncates, so 41.9 displays as "41".
        Likes.text = ((int)likes).ToString();
    }

    void FollowersSeter(float followers)
    {
        // The shared count itself is moved here, so _followers reaches _newfollowers only when the
        // tween completes. The next RefreshImg measures its difference from wherever the count
        // stopped.
        MainSceneManager.INSTANCE._followers = followers;
        GlobaFollowers.text = ((int)followers).ToString() + " Followers";
    }
}
