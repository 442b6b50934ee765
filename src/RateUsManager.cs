/*
 * Only holds five inspector-editable message strings, with no behaviour.
 */
using UnityEngine;

public class RateUsManager : MonoBehaviour
{
    public string[] messageText = new string[5];
}
