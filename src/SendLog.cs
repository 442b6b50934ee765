/*
 * Posts the log string as an "action" form field to postDataURL once on Start, then logs the
 * server's reply or its error.
 */
using UnityEngine;
using System.Collections;

public class SendLog : MonoBehaviour
{
	public string postDataURL = "http://www.gamelogs.example/TopGame/PlayerAI/WriteLog.php";
	public string log = "No log added";
	string URL = string.Empty;

	void Start ()
	{
		SendPlayerAILog ();
	}

	public void SendPlayerAILog ()
	{
		StartCoroutine (PostData (log));

	}

	IEnumerator PostData (string action)
	{
		// A random number goes in the var query parameter, so each request URL differs, e.g.
		// ending in ?var=0.4375.
		URL = string.Format ("{0}?var={1}", postDataURL, Random.value.ToString ());
		// Create a download object
		Debug.Log ("URL: " + URL);

		WWWForm form = new WWWForm ();
		form.AddField ("action", action);

		// Giving WWW a form makes it a POST; the coroutine then yields on it until the request
		// completes.
		WWW dataPost = new WWW (URL, form);

		Debug.Log ("SendingData");
		// Wait until the download is done
		yield return dataPost;

		Debug.Log ("receiving feedback");

		// Show a line of the downloaded text
		if (dataPost.error != null) {
			Debug.Log ("There was an error saving data: " + dataPost.error);
		} else {
			Debug.Log (dataPost.text);
		}

	}
}
