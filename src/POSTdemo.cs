/*
 * Posts the player's score to a ranking server and shows the outcome in a UI text. Publish builds
 * a form with uid and score and starts SendPost on the instance kept by Awake. SendPost waits up
 * to 5 seconds for a reply and passes the result to ReturnNetworkInformation. That method either
 * shows an error or shows the returned rank and saves it to PlayerPrefs under rankValue, mirrored
 * in currentValue.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type) { }
}

/// <summary>
/// 网络通讯
/// </summary>
public class POSTdemo : MonoBehaviour
{
    private static POSTdemo current;
    public Text messageText;
    public string serverUrl = "http://sprint.game-server.example:1102/";

    public static string currentValue = string.Empty;

    private void Awake()
    {
        current = this;
        // Restores the rank saved by the last successful reply; empty when none has been saved.
        currentValue = PlayerPrefs.GetString("rankValue", string.Empty);
    }

    private static Coroutine postCoroutine;

    /// <summary>
    /// Needs Awake to have run, since it uses the static current for the text, the URL and the
    /// coroutine.
    /// </summary>
    public static void Publish(int value)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", StartMessageUI.uid);
        form.AddField("score", value);
        current.messageText.text = "Connecting to server.....";
        postCoroutine = current.StartCoroutine(current.SendPost(current.serverUrl, form));
    }

    public static void StopPublish()
    {
        // Stops only the coroutine from the most recent Publish, because each call overwrites
        // postCoroutine.
        current.StopCoroutine(postCoroutine);
    }

    private IEnumerator SendPost(string _url, WWWForm _wForm)
    {
        WWW postData = new WWW(_url, _wForm);
        float startTime = Time.time;

        while (!postData.isDone)
        {
            // The 5-second limit is measured with Time.time, so it follows scaled game time; on
            // timeout the request is disposed and no reply is read.
            if (Time.time - startTime > 5)
            {
                ReturnNetworkInformation(false);
                postData.Dispose();
                yield break;
            }

            yield return null;
        }

        if (postData.error != null)
        {
            ReturnNetworkInformation(false);
        }
        else
        {
            ReturnNetworkInformation(true, postData.text);
        }
        postData.Dispose();

    }

    private void ReturnNetworkInformation(bool avaliable, string value = null)
    {
        if (avaliable == true)
        {
            // A reply whose body is the literal "error" is shown as a failure and not saved.
            if (value == "error")
            {
                messageText.text = "Mysterious Error";
            }
            else
            {
                messageText.text = "This time your world ranking is " + value;
                currentValue = value;
                PlayerPrefs.SetString("rankValue", currentValue);
                PlayerPrefs.Save();
            }
        }
        else
        {
            messageText.text = "Mysterious Error";
        }
    }
}
