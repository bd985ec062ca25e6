/*
 * Shows a German or English EULA until the player answers, then stores the answer in
 * allowDataSending.txt as True or False. Once that file exists, the EULA object removes itself on
 * Awake, and Stattracker is destroyed unless the stored text contains True.
 */
using System.IO;
using UnityEngine;

public class EULA_Handler : MonoBehaviour
{

    public GameObject GermanEULA;
    public GameObject EnglishEULA;

    public GameObject Stattracker;
    private void Awake()
    {

        if(File.Exists(Application.persistentDataPath + "/allowDataSending.txt"))
        {
            string allowData = File.ReadAllText(Application.persistentDataPath + "/allowDataSending.txt");

            if(!allowData.Contains("True"))
            {
                Destroy(Stattracker);
            }
            Destroy(gameObject);
        }
    }

    public void SwitchLanguage(int Language)
    {
        switch (Language)
        {

            case 1:
                EnglishEULA.SetActive(true);
                GermanEULA.SetActive(false);
                break;

            // Language 0 and any unknown value fall back to German.
            case 0:
            default:
                GermanEULA.SetActive(true);
                EnglishEULA.SetActive(false);
                break;
        }
    }


    public void AnswerEULA(bool allow)
    {
        // bool.ToString writes True or False, which is the text Awake later searches for.
        File.WriteAllText(Application.persistentDataPath + "/allowDataSending.txt", allow.ToString());

        if (!allow)
        {
            Destroy(Stattracker);
        }

        gameObject.SetActive(false);
    }
}
