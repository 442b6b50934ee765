using UnityEngine;

public static class LorvitorInitializePlayerAI 
{
    [RuntimeInitializeOnLoadMethod]
    static void RunPlayerAI()
    {
    }
}

public static class ReadLoadBVC
{
    /// <summary>
    /// BVC stays "0" until this runs. The BVCText TextAsset must be in a Resources folder.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void LoadBVC()
    {
        //READ A TEXTFILE WICH HAS THE LAST BVC, THIS IS USED TO KNOW THE VERSION OF THE LEVELS IN BUILD
        TextAsset textAsset = (TextAsset)Resources.Load("BVCText", typeof(TextAsset));
        BVC = textAsset.text;
        Debug.LogFormat("BVC: {0}", BVC);
    }
    public static string BVC = "0";
}
