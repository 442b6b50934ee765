/*
 * Takes the Text component's starting content and clears it, then adds it back one character every
 * timeToType seconds, playing the audio source for each character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITextTypeWriter : MonoBehaviour 
{
	private Text txt;
	private string story;
	public AudioSource audio;
	public float timeToType = 0.125f;

	void Awake () 
	{
		txt = GetComponent<Text>(); 
		story = txt.text;
		txt.text = string.Empty;
		StartCoroutine("PlayText");
	}

	IEnumerator PlayText()
	{
		foreach (char c in story) 
		{
			txt.text += c;
			audio.Play();
			yield return new WaitForSeconds (timeToType);
		}
	}
}
