/*
 * Only holds three inspector-editable strings, with no behaviour.
 */
using UnityEngine;

public class DailyRewardManager : MonoBehaviour
{
    public string[] dailyWords = new string[3];
}
