/*
 * Fills a UI element with localized content from XLocalization when its object wakes. LoadKey
 * fills only the first matching component: a Text gets the string for Key; RateUsManager,
 * DailyRewardManager and ResultScreenController get numbered keys Key0, Key1 and so on in their
 * arrays; an Image or RawImage loads a Resources asset at the FilePath value plus the Key value.
 */
using UnityEngine;
using UnityEngine.UI;

public class XLocalize : MonoBehaviour
{
    public string Key;
    [HideInInspector]
    public string filePath;
    

    void Awake()
    {
        LoadKey();
    }
    void Start()
    {

    }
    public void LoadKey()
    {
        // The checks run in this order, so an object with both Text and Image only gets its text.
        if (this.GetComponent<Text>() != null)
        {
            this.GetComponent<Text>().text = XLocalization.Get(this.gameObject, Key);
        }

        else if (this.GetComponent<RateUsManager>() != null)
        {
            filePath = XLocalization.Get(this.gameObject, "FilePath");

            // Keys are Key plus a digit, e.g. Key "rate" reads rate0 to rate4 into messageText
            // slots 0 to 4, so the array needs at least five slots.
            string t0 = XLocalization.Get(this.gameObject, this.Key + "0");
            string t1 = XLocalization.Get(this.gameObject, this.Key + "1");
            string t2 = XLocalization.Get(this.gameObject, this.Key + "2");
            string t3 = XLocalization.Get(this.gameObject, this.Key + "3");
            string t4 = XLocalization.Get(this.gameObject, this.Key + "4");

            this.GetComponent<RateUsManager>().messageText[0] = t0;
            this.GetComponent<RateUsManager>().messageText[1] = t1;
            this.GetComponent<RateUsManager>().messageText[2] = t2;
            this.GetComponent<RateUsManager>().messageText[3] = t3;
            this.GetComponent<RateUsManager>().messageText[4] = t4;
        }
        else if (this.GetComponent<DailyRewardManager>() != null)
        {
            filePath = XLocalization.Get(this.gameObject, "FilePath");

            string t0 = XLocalization.Get(this.gameObject, this.Key + "0");
            string t1 = XLocalization.Get(this.gameObject, this.Key + "1");
            string t2 = XLocalization.Get(this.gameObject, this.Key + "2");
            

            // dailyWords needs at least three slots.
            this.GetComponent<DailyRewardManager>().dailyWords[0] = t0;
            this.GetComponent<DailyRewardManager>().dailyWords[1] = t1;
            this.GetComponent<DailyRewardManager>().dailyWords[2] = t2;

        }

        else if (this.GetComponent<ResultScreenController>() != null)
        {
            filePath = XLocalization.Get(this.gameObject, "FilePath");

            string t0 = XLocalization.Get(this.gameObject, this.Key + "0");
            string t1 = XLocalization.Get(this.gameObject, this.Key + "1");
            string t2 = XLocalization.Get(this.gameObject, this.Key + "2");
            
            // Only an empty array is replaced; a non-empty one is written as it is and needs at
            // least three slots.
            if(this.GetComponent<ResultScreenController>().dynamicText.Length == 0) 
            {
                this.GetComponent<ResultScreenController>().dynamicText = new string [3];//words per result screen
            }

            this.GetComponent<ResultScreenController>().dynamicText[0] = t0;
            this.GetComponent<ResultScreenController>().dynamicText[1] = t1;
            this.GetComponent<ResultScreenController>().dynamicText[2] = t2;
            
        }
        else if (this.GetComponent<Image>() != null)
        {
            filePath = XLocalization.Get(this.gameObject,"FilePath");
            // The path joins FilePath's value and Key's value with no separator, e.g. "Icons/"
            // plus "flag_en" loads Icons/flag_en; a missing asset leaves the sprite null.
            Sprite imageSprite = Resources.Load<Sprite>(filePath+XLocalization.Get(this.gameObject, this.Key));
            this.GetComponent<Image>().sprite = imageSprite;
        }
        else if (this.GetComponent<RawImage>() != null)
        {
            filePath = XLocalization.Get(this.gameObject, "FilePath");
            // Builds the path the same way as the Image branch, but loads a Texture.
            Texture imageSprite = Resources.Load<Texture>(filePath + XLocalization.Get(this.gameObject, this.Key));
            this.GetComponent<RawImage>().texture = imageSprite;
        }
    }
}
