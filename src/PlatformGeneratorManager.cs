/*
 * Holds settings that platform modules read through the static instance: their speed and the two
 * pivots between which they cycle.
 */
using UnityEngine;
using System.Collections.Generic;


public enum Alignment
{
   None,
   LeftTop,
   RightTop,
   LeftBot,
   RightBot,
   MiddleTop,
   MiddleBot
}
public class PlatformGeneratorManager : MonoBehaviour
{
   public static PlatformGeneratorManager instance;

    [SerializeField]
    GameObject[] blockTypes;
    public Transform actionPivot;
    public Transform originPivot;
    [SerializeField]
    List<GameObject> onSceneModules = new List<GameObject>();

    public float velocity = 1f;

    public float actionPivotOffset = 25f;

    void Awake()
    {
        // A later Awake overwrites this reference.
        instance = this;
    }
}
