using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of every ability. Activators are the things that make the ability usable (food in range,
/// a home spot, itself); deactivators switch it off whatever the activators say.
/// </summary>
public class Ability : MonoBehaviour
{
    public Animal animal;
    public int level;
    public float refreshTime = 0.1f;
    public bool playerAbility;
    public bool inMenu;
    public Sprite buttonSprite;

    /// <summary>No deactivator holds the ability off.</summary>
    public bool activated = true;
    /// <summary>Activated, and for an active ability also held up by an activator.</summary>
    public bool active = true;

    protected List<object> activators = new List<object>();
    protected List<object> deactivators = new List<object>();

    protected virtual void Awake()
    {
        if (animal == null)
            animal = GetComponentInParent<Animal>();
        playerAbility = animal is Player;
    }

    protected virtual void Start()
    {
        UpdateState();
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void Act()
    {
    }

    public virtual void UpdateLevel()
    {
    }

    protected virtual bool NeedsActivator()
    {
        return false;
    }

    protected virtual void UpdateState()
    {
        activated = deactivators.Count == 0;
        active = activated && (!NeedsActivator() || activators.Count > 0);
    }

    public void AddActivator(object activator)
    {
        if (!activators.Contains(activator))
        {
            activators.Add(activator);
            UpdateState();
        }
    }

    /// <summary>
    /// True when the activator was held, so callers know the item was theirs.
    /// </summary>
    public bool RemoveActivator(object activator)
    {
        bool removed = activators.Remove(activator);
        if (removed)
            UpdateState();
        return removed;
    }

    public int GetActivatorsCount()
    {
        return activators.Count;
    }

    public void AddDeactivator(object deactivator)
    {
        if (!deactivators.Contains(deactivator))
        {
            deactivators.Add(deactivator);
            UpdateState();
        }
    }

    public void RemoveDeactivator(object deactivator)
    {
        if (deactivators.Remove(deactivator))
            UpdateState();
    }

    public T GetAbility<T>() where T : Ability
    {
        return animal.GetAbility<T>();
    }

    /// <summary>
    /// Called by a trigger when an item enters; true when this ability took the item.
    /// </summary>
    public virtual bool CheckItem(GameObject item)
    {
        return false;
    }

    public virtual void UncheckItem(GameObject item)
    {
    }
}
