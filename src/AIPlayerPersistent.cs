/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AIPlayerPersistent : MonoBehaviour
{
	
}
