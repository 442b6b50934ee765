/*
 * Tracks a damageable object's health, scaled by the dynamic difficulty multiplier when a
 * DynamicDifficultyManager exists. Damage scales incoming damage by the PowerUp bullet bonuses,
 * clamps health at zero and fires onDamageTaken. It may trigger the player's slow motion, fires
 * onNoMoreHealth on reaching zero, and notifies onDamage subscribers, which also spawns a
 * short-lived damage number. RecalculateDifficulty rescales current health when the difficulty
 * changes.
 */
using UnityEngine;
using UnityEngine.Events;
using OffScreenStuff;
using UnityEngine.UI;

public class Stats : MonoBehaviour
{
    #region Variables

    public float maxHealth;

    /// <summary>
    /// Current health; Alive is false at exactly zero, and Damage ignores further hits once health
    /// reaches zero.
    /// </summary>
    [SerializeField, ReadOnly] private float health;

    [SerializeField] Events events;

    OffScreenIndicator OffScreenScript;

    public GameObject CBTprefab;
    public HeadShot hShot;
    FPSPlayer player;

    #endregion

    #region Properties

    public bool Alive
    {
        get { return (0 != health); }
    }

    public float Health { get { return health; } }

    public float MaxHealth { get { return maxHealth; } set { maxHealth = value; } }

    #endregion

    [System.Serializable]
    public struct Events
    {
        public UnityEvent onDamageTaken;
        public UnityEvent onNoMoreHealth;
    }

    public UnityEvent onDamageTaken
    {
        get { return events.onDamageTaken; }
    }

    public UnityEvent onNoMoreHealth
    {
        get { return events.onNoMoreHealth; }
    }

    void Start()
    {
        Set();
        player = Locator.Get<FPSPlayer>();

        if(!SceneManagement.Name.Contains("Sniper"))
            OffScreenScript = FindObjectOfType<OffScreenIndicator>();
    }

    /// <summary>
    /// With maxHealth 100 and difficulty 1.5, health becomes 150; without a manager, health equals
    /// MaxHealth.
    /// </summary>
    public void Set()
    {
        if (!DynamicDifficultyManager.Instance)
        {
            health = MaxHealth;
            return;
        }
        
        health = maxHealth * DynamicDifficultyManager.Instance.GetDifficulty();

    }

    public void Damage(float amount, Vector3 attackDirection, Vector3 attackPosition)
    {
        if (health == 0)
            return;

        // With PowerUp.bullet 1 and bulletRIP 0 the factor is 1.25, so 40 damage becomes 50.
        amount *= 1f + (0.25f * PowerUp.bullet + 0.5f * PowerUp.bulletRIP);

        health = Mathf.Max(health - amount, 0);

        if (onDamageTaken != null)
            onDamageTaken.Invoke();


        // Compares the scaled damage with the health left after it. The integer Random.Range
        // excludes 5, so ran is 0 to 4 and a 3 gives a one-in-five slow-motion chance; a headshot
        // also triggers it.
        if(amount > health)
        {
            int ran = Random.Range(0, 5);
            if(ran == 3 || hShot && hShot.isHeadShot)
            {
                player.SlowMo();
            }
        }

        if (health == 0 && onNoMoreHealth != null)
            onNoMoreHealth.Invoke();

        // The floating damage text is spawned only when something subscribes to onDamage.
        if (onDamage != null)
        {
            onDamage(amount, attackDirection, attackPosition);
            InitCBT(amount.ToString());
        }
    }
    public delegate void OnDamage(float amount, Vector3 attackDirection, Vector3 attackPosition);

    public event OnDamage onDamage;

    /// <summary>
    /// Undoes the previous multiplier, then applies the new one: health 60 with difficulty moving
    /// from 1.5 to 2 becomes 40, then 80.
    /// </summary>
    public void RecalculateDifficulty()
    {
        if (!DynamicDifficultyManager.Instance)
            return;

        health /= DynamicDifficultyManager.Instance.GetPreviousDifficulty();
        health *= DynamicDifficultyManager.Instance.GetDifficulty();
    }

    void InitCBT(string text)
    {
        GameObject go = Instantiate(CBTprefab);
        RectTransform rTransform = go.GetComponent<RectTransform>();

        // The text is parented to the DamageCanvas child and given the prefab's local transform,
        // then destroyed after 0.4 seconds.
        go.transform.SetParent(transform.Find("DamageCanvas"));
        rTransform.transform.localPosition = CBTprefab.transform.localPosition;
        rTransform.transform.localScale = CBTprefab.transform.localScale;
        rTransform.transform.localRotation = CBTprefab.transform.localRotation;
        go.GetComponent<Text>().text = text;

        Destroy(go.gameObject, 0.4f);
        Debug.Log("displaydamage");
    }
}
