using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls Explode on bombToGo countDownTimer seconds after LetItGo starts.
/// </summary>
public class timedBombDetonate : MonoBehaviour {


    public ExplosiveObjectNew bombToGo;
    public float countDownTimer;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(LetItGo());
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    IEnumerator LetItGo()
    {
        yield return new WaitForSeconds(countDownTimer);

        bombToGo.Explode();

    }
}
