/*
 * Sends a status update to Facebook or Twitter. If the player is not logged in, it opens that
 * network's login first, stores the text and resends it from the login callback. The pending flags
 * and the single tempMessage field are the state shared between the post methods and the
 * callbacks, so the text replayed is whichever one was stored last. Results come back only through
 * plugin events subscribed in OnEnable. Every outcome is broadcast as "ShowSocialNotification"
 * with 0 for Facebook or 1 for Twitter and a success flag.
 */
using UnityEngine;

/// <summary>
/// Posts status updates to Facebook and Twitter through the Android social plugins,
/// logging in first where needed and reporting the result as a social notification.
/// </summary>
public class SocialController : SingletonMonoBehaviour<SocialController>
{
    /// <summary>
    /// Set when a post is waiting on a login; the matching login callback replays the post only
    /// while this is true.
    /// </summary>
    private bool pendingFacebookPost;
    private bool pendingTweet;
    private string tempMessage;

    /* 
     * Constants for the android sharing functions APIs.
     */ 
    private string facebookAppId = "YOUR_FACEBOOK_APP_ID";
    /// <summary>
    /// Passed with the secret to TwitterAndroid.init in Start.
    /// </summary>
    private string twitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
    private string twitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

    /// <summary>
    /// Both plugins are initialised here, before any post method can be called on this object.
    /// </summary>
    void Start()
    {
        FacebookAndroid.init();

        TwitterAndroid.init(twitterConsumerKey, twitterConsumerSecret);

        pendingFacebookPost = false;
        pendingTweet = false;
    }

    /// <summary>
    /// Each subscription is paired with a removal in OnDisable, so re-enabling the object never
    /// doubles a handler and a disabled controller gets no results.
    /// </summary>
    void OnEnable()
    {
        // facebook
        FacebookManager.sessionOpenedEvent += OnFacebookLoggedIn;
        // Both an incomplete dialog and a failed dialog count as a failure for the notification.
        FacebookManager.dialogDidNotCompleteEvent += OnFacebookPostFailed;
        FacebookManager.dialogFailedEvent += OnFacebookPostFailed;

        // Twitter
        TwitterAndroidManager.loginDidSucceedEvent += OnTwitterLoggedIn;
        TwitterAndroidManager.requestSucceededEvent += OnTwitterPostSucceeded;
        TwitterAndroidManager.requestFailedEvent += OnTwitterPostFailed;
    }

    void OnDisable()
    {
        // Remove all event handlers
        // facebook
        FacebookManager.sessionOpenedEvent -= OnFacebookLoggedIn;
        FacebookManager.dialogDidNotCompleteEvent -= OnFacebookPostFailed;
        FacebookManager.dialogFailedEvent -= OnFacebookPostFailed;

        // Twitter
        TwitterAndroidManager.loginDidSucceedEvent -= OnTwitterLoggedIn;
        TwitterAndroidManager.requestSucceededEvent -= OnTwitterPostSucceeded;
        TwitterAndroidManager.requestFailedEvent -= OnTwitterPostFailed;
    }

    /// <summary>
    /// post a status update plus a photo and link to Facebook
    /// </summary>
    /// <param name="thePost"></param>
    public void PostToFacebook( string thePost )
    {
        if( FacebookAndroid.isSessionValid() )
        {
            // Publish permission is requested on the open session before posting; success comes
            // through the callback passed to the post call, not through an event.
            FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions" }, FacebookSessionDefaultAudience.Everyone );
            Facebook.instance.postMessageWithLinkAndLinkToImage(
                thePost, 
                "http://play.google.com/store/apps/details?id=com.fentaza.cutekill", 
                "Cute Kill", 
                "http://imageshack.us/a/img831/5273/icon144.png", 
                "Cute Kill", 
                OnFacebookPostSuccess);
            // Clearing the flag stops a later session-opened event from posting the same text
            // again.
            pendingFacebookPost = false;
            tempMessage = string.Empty;
            
        }
        else
        {
            // Without a session the text is parked; OnFacebookLoggedIn calls this method again
            // once the session opens, and that call takes the first branch.
            FacebookAndroid.loginWithReadPermissions( new string[] { "user_games_activity" } );
            pendingFacebookPost = true;
            tempMessage = thePost;
        }
    }

    /// <summary>
    /// post a status update to Twitter
    /// </summary>
    /// <param name="tweet"></param>
    public void PostToTwitter( string tweet )
    {
        if( TwitterAndroid.isLoggedIn() )
        {
            // Success or failure arrives later through requestSucceededEvent or
            // requestFailedEvent.
            TwitterAndroid.postUpdate( tweet );
            pendingTweet = false;
            tempMessage = string.Empty;
        }
        else
        {
            // Same parking scheme as Facebook: OnTwitterLoggedIn replays the stored tweet after
            // login.
            TwitterAndroid.showLoginDialog();
            pendingTweet = true;
            tempMessage = tweet;
        }
    }

    #region Facebook Callbacks

    void OnFacebookPostSuccess(string message, object obj)
    {
        Messenger.Broadcast<int,bool>("ShowSocialNotification", 0, true);
        Debug.Log("Facebook post success");
    }

    /// <summary>
    /// An empty message is logged as a timeout and any other text as the error; the notification is
    /// the same in both cases.
    /// </summary>
    void OnFacebookPostFailed(string message = "")
    {
        Messenger.Broadcast<int,bool>("ShowSocialNotification", 0, false);
        if( message == string.Empty )
        {
            Debug.Log("Facebook post timed out");
        }
        else
        {
            Debug.Log("Facebook post error: " + message);
        }
    }

    void OnFacebookLoggedIn()
    {
        Debug.Log("Facebook login success");
        if (pendingFacebookPost) PostToFacebook(tempMessage);
    }

    #endregion


    #region Twitter 

    /// <summary>
    /// A login with nothing pending only logs.
    /// </summary>
    void OnTwitterLoggedIn(string empty = "")
    {
        Debug.Log("Twitter login success");
        if (pendingTweet) PostToTwitter(tempMessage);
    }

    void OnTwitterPostSucceeded(object obj = null)
    {
        Messenger.Broadcast<int,bool>("ShowSocialNotification", 1, true);
        Debug.Log("Twitter post success");
    }

    void OnTwitterPostFailed(string message)
    {
        Messenger.Broadcast<int,bool>("ShowSocialNotification", 1, false);
        Debug.Log("Twitter post failed: " + message);
    }

    #endregion
}
