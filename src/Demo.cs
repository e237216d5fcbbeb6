/*
 * Posts a sentence holding the given score to WeChat or Facebook through ssdk and logs each state
 * reported to OnShareResult, which Awake installs.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// Shares the best score through ShareSDK and logs each state that comes back.
/// </summary>
public class Demo : MonoBehaviour
{
    public ShareSDK ssdk;

    void Awake()
    {
        // Set before any share, since ShareContent reports its states through this handler.
        ssdk.shareHandler = OnShareResult;
    }

    public void ShareToTheWeChat(int highestScore)
    {
        ssdk.ShareContent(PlatformType.WeChat, ShareText(highestScore));
    }

    public void ShareToTheFacebook(int highestScore)
    {
        ssdk.ShareContent(PlatformType.Facebook, ShareText(highestScore));
    }

    string ShareText(int highestScore)
    {
        // For 42 this gives "My highest score is 42. Can you fly further?"
        return "My highest score is " + highestScore + ". Can you fly further?";
    }

    void OnShareResult(ResponseState state, PlatformType platform)
    {
        Debug.Log("Share to " + platform + ": " + state);
    }
}
