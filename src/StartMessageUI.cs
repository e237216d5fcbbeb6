/*
 * Prepares player identity at launch: Awake loads or creates a 16-character id under "Sprint.uid",
 * reads the stored player name, and loads the saved best score into RuntimeUI.highestScore.
 * OnEnable shows the name prompt instead of the start cubes when no name is stored, and SetName
 * saves a non-empty name, enables RuntimeUI and shows the welcome line.
 */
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
        char[] chars = "QWERTYUIOPASDFGHJKLZXCVBNM1234567890".ToCharArray();

        uid = PlayerPrefs.GetString("Sprint.uid", string.Empty);
        if (uid == string.Empty)
        {
            now = DateTime.UtcNow;
            // Joins unpadded UTC date parts; e.g. day 5 at 14:03:09.027 gives "5" + "14" + "3" +
            // "9" + "27" = "5143927", 7 characters.
            uid = now.Day.ToString() + now.Hour.ToString() + now.Minute.ToString() + now.Second.ToString() + now.Millisecond.ToString();

            List<char> uidChars = new List<char>();
            uidChars.AddRange(uid.ToCharArray());
            // Pads with random characters from the 36-character set up to exactly 16, or drops
            // leading characters when longer; Random.Range excludes its upper bound, so indices
            // stay 0 to 35.
            while (uidChars.Count != 16)
            {
                if (uidChars.Count > 16)
                    uidChars.RemoveAt(0);
                else
                    uidChars.Add(chars[UnityEngine.Random.Range(0, chars.Length)]);
            }

            uid = string.Empty;

            for (int i = 0; i < 16; i++)
            {
                uid += uidChars[i].ToString();
            }
            // Stored once, so later launches reuse the same id.
            PlayerPrefs.SetString("Sprint.uid", uid);
        }
        playerName = PlayerPrefs.GetString("Player.Name", string.Empty);
        RuntimeUI.highestScore = PlayerPrefs.GetInt("highest.score", 0);
    }

    public static string uid;

    /// <summary>
    /// Builds an id the same way as Awake but returns it without storing it or setting uid.
    /// </summary>
    public static string CreateUID()
    {
        char[] chars = "QWERTYUIOPASDFGHJKLZXCVBNM1234567890".ToCharArray();

        DateTime now = DateTime.UtcNow;
        string newUid = now.Day.ToString() + now.Hour.ToString() + now.Minute.ToString() + now.Second.ToString() + now.Millisecond.ToString();

        List<char> uidChars = new List<char>();
        uidChars.AddRange(newUid.ToCharArray());
        while (uidChars.Count != 16)
        {
            if (uidChars.Count > 16)
                uidChars.RemoveAt(0);
            else
                uidChars.Add(chars[UnityEngine.Random.Range(0, chars.Length)]);
        }
        newUid = string.Empty;
        for (int i = 0; i < 16; i++)
        {
            newUid += uidChars[i].ToString();
        }
        return newUid;
    }

    void OnEnable()
    {
        // The prompt shows only when no name is stored, and the start cubes only while it is
        // hidden.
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
            RuntimeUI.current.enabled = true;
            messageBox.SetActive(false);
            startCubes.SetActive(true);
            welcomeText.text = playerName + "'s Highest Score: " + RuntimeUI.highestScore;
        }
    }
}
