using UnityEngine;

public enum AvailableLanguages
{
    ENGLISH,
    PORTUGUESE,
    SPANISH,
    RUSSIAN
}

public class Languages : MonoBehaviour 
{
    //set the language of the game with a enum
    public static Languages instance;

    public AvailableLanguages languageSelected;
    public bool isAuto;
    public int selectedIndex;

    /// <summary>
    /// Only one instance survives across scenes. A duplicate is destroyed and leaves the language
    /// as it is.
    /// </summary>
    void Awake()
    {
        if (instance)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        Debug.Log("[Languages] Init called.");
        // Any system language other than Portuguese, Spanish or Russian falls back to English.
        if (isAuto)
        {
            Debug.LogFormat("System language: {0}",Application.systemLanguage);
            if (Application.systemLanguage == SystemLanguage.Portuguese)
            {
                languageSelected = AvailableLanguages.PORTUGUESE;

            }
            else if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                languageSelected = AvailableLanguages.SPANISH;
            }
			else if (Application.systemLanguage == SystemLanguage.Russian)
			{
				languageSelected = AvailableLanguages.RUSSIAN;
			}
            else
            {

                languageSelected = AvailableLanguages.ENGLISH;
            }

        }
        // The index follows the enum order: ENGLISH 0, PORTUGUESE 1, SPANISH 2, RUSSIAN 3.
        // Reordering the enum changes these values.
        selectedIndex = (int)languageSelected;
        SetLanguage(languageSelected);
    }
    //call this function to set the language to be used during the game by all the game
    public void SetLanguage(AvailableLanguages Language)
    {
        languageSelected = Language;
        selectedIndex =  (int)languageSelected;
        //1change the  xlocalization language variable
        switch (Language)
        {
            case AvailableLanguages.ENGLISH:
                XLocalization.language = "English (US)";
                break;

            case AvailableLanguages.PORTUGUESE:
                XLocalization.language = "Portuguese (BR)";
                break;
            case AvailableLanguages.SPANISH:
                XLocalization.language = "Spanish (ES)";
                break;

			case AvailableLanguages.RUSSIAN:
                XLocalization.language = "Russian (RUS)";
				break;

        }
        
        Debug.Log("[Languages] Language set to: "+ XLocalization.language);
    }
    
}
