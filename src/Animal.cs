/*
 * Base for creatures. It gathers every Ability in its children, points each one back at this
 * Animal, and indexes them by exact type for GetAbility lookups. Awake also fills in the animator,
 * audio source and rigidbody, and estimates size from renderer bounds when none is set. Update
 * keeps an optional map marker following the creature.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Animal : MonoBehaviour
{
    public enum Side
    {
        Ally,
        Neutral,
        Enemie
    }

    public Side side;

	[HideInInspector] public List<Ability> abilities;
    public AudioSource audioSource;

    public float size;

    protected Dictionary<Type, Ability> abilitiesDictionary;
    public Animator animator;

    public GameObject mapMark;

    [HideInInspector] public Rigidbody rb;

	void OnValidate()
	{
		// Also called from Awake when the list was never filled.
		abilities = new List<Ability>(GetComponentsInChildren<Ability>());
		foreach (Ability a in abilities)
		{
			a.animal = this;
		}
	}

    protected void Awake()
    {
        if (abilities == null)
            OnValidate();

        abilitiesDictionary = new Dictionary<Type, Ability>();
        foreach (Ability a in abilities)
        {
            // Only the first ability of each concrete type is indexed; later duplicates can be
            // reached only through the list.
            if (!abilitiesDictionary.ContainsKey(a.GetType()))
                abilitiesDictionary.Add(a.GetType(), a);
        }

        animator = GetComponentInChildren<Animator>();
        if (audioSource == null)
            audioSource = GetComponentInChildren<AudioSource>();

        rb = GetComponent<Rigidbody>();

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        // For each renderer, size adds the bounds volume times the average local scale, and the
        // total is then multiplied by the animator's x scale. For example, a 1x2x1 bounds box with
        // scale (1,1,1) adds 2. This path needs an Animator in the children.
        if (size == 0)
        {
            foreach (Renderer r in renderers)
           {
               Vector3 rendererSize = r.bounds.size;
                
               Vector3 childScale = r.transform.localScale;
               float childScaleAVG = (childScale.x + childScale.y + childScale.z) / 3;
                            
               float bothSizes = rendererSize.x * rendererSize.y * rendererSize.z * childScaleAVG;
               size += bothSizes;
            }
            size *= animator.transform.localScale.x;
        }
  
    }

    public Ability GetAbility(Type type)
    {
        Ability a;
        if (abilitiesDictionary.TryGetValue(type, out a))
            return a;

        return null;
    }

    public T GetAbility<T>() where T : Ability
    {
        Ability a;
        if (abilitiesDictionary.TryGetValue(typeof(T), out a))
            return a as  T;

        // On a miss by exact type, each ability is cast to T, so a subtype answers a request for
        // its base type. A failed cast throws and is skipped, and the first hit is cached under
        // typeof(T).
        foreach (Ability a2 in abilities)
        {
            try
            {
                T t = (T)a2;
                if (t != null)
                {
                    abilitiesDictionary.Add(typeof(T), t);
                    return t;
                }
            }
            catch(Exception)
            {
        
            }
          
        }
        return null;
    }

    protected virtual void Update()
    {
        if (mapMark != null)
        {
            mapMark.transform.position = transform.position.XZ(mapMark.transform.position);
            mapMark.transform.rotation = transform.rotation;
        }
    }

    protected virtual void OnDestroy()
    {
        Destroy(mapMark);
    }
}
