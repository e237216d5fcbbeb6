using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
public class StartMessageUI : MonoBehaviour
{
    public GameObject messageBox;
    public GameObject startCubes;

    public static string playerName;
    public DateTime now = new DateTime();
    public Text welcomeText;
    // Use this for initialization
    void Awake()
    {
        string elements = "QWERTYUIOPASDFGHJKLZXCVBNM1234567890";
        char[] hz = elements.ToCharArray();

        // Generated only when none is stored, then reused on later launches.
        uid = PlayerPrefs.GetString("Sprint.uid", string.Empty);
        if (uid == string.Empty)
        {
            now = DateTime.UtcNow;
            // Numbers join without padding, giving at most 11 digits, so random characters always
            // fill it to 16. For example, day 5, 3:07:09.042 gives "53794" plus 11 random
            // characters.
            uid = now.Day.ToString() + now.Hour.ToString() + now.Minute.ToString() + now.Second.ToString() + now.Millisecond.ToString();

            List<char> hzs = new List<char>();
            hzs.AddRange(uid.ToCharArray());
            while (hzs.Count != 16)
            {
                if (hzs.Count > 16)
                    hzs.RemoveAt(0);
                else
                    hzs.Add(hz[UnityEngine.Random.Range(0, hz.Length)]);
            }

            uid = string.Empty;

            for (int i = 0; i < 16; i++)
            {
                uid += hzs[i].ToString();
            }
            PlayerPrefs.SetString("Sprint.uid", uid);
        }
        playerName = PlayerPrefs.GetString("Player.Name", string.Empty);
        // The persisted best score is loaded here, not in RuntimeUI.
        RuntimeUI.highestScore = PlayerPrefs.GetInt("highest.score", 0);
    }

    public static string uid;

    /// <summary>
    /// Same scheme as Awake but returns a fresh value without storing it.
    /// </summary>
    public static string CreateUID()
    {
        string elements = "QWERTYUIOPASDFGHJKLZXCVBNM1234567890";
        char[] hz = elements.ToCharArray();

        DateTime now = DateTime.UtcNow;
        string reval = now.Day.ToString() + now.Hour.ToString() + now.Minute.ToString() + now.Second.ToString() + now.Millisecond.ToString();

        List<char> hzs = new List<char>();
        hzs.AddRange(reval.ToCharArray());
        while (hzs.Count != 16)
        {
            if (hzs.Count > 16)
                hzs.RemoveAt(0);
            else
                hzs.Add(hz[UnityEngine.Random.Range(0, hz.Length)]);
        }
        reval = string.Empty;
        for (int i = 0; i < 16; i++)
        {
            reval += hzs[i].ToString();
        }
        return reval;
    }

    void OnEnable()
    {
        // The name prompt shows only when no name is stored, and the start cubes hide while it
        // shows.
        messageBox.SetActive(playerName == string.Empty);
        startCubes.SetActive(!messageBox.activeSelf);
        if (playerName != string.Empty)
            welcomeText.text = playerName + "'s Highest Score: " + RuntimeUI.highestScore;
        else
            welcomeText.text = string.Empty;
    }

    public void SetName(InputField field)
    {
        // Empty input is ignored and the prompt stays open.
        if (field.text != string.Empty)
        {
            playerName = field.text;
            PlayerPrefs.SetString("Player.Name", field.text);
            // Re-enabling RuntimeUI runs its OnEnable, restarting timelySave.
            RuntimeUI.current.enabled = true;
            messageBox.SetActive(false);
            startCubes.SetActive(true);
            welcomeText.text = playerName + "'s Highest Score: " + RuntimeUI.highestScore;
        }
    }
}
