using UnityEngine;

/// <summary>
/// An empty MonoBehaviour with no fields or behaviour.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
}
