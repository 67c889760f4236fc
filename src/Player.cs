/*
 * An Animal that registers itself as the static Instance and caches its MoveAbility in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : Animal
{
    static Player instance;

    public static Player Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Player>();
            }

            return instance;
        }
    }

    MoveAbility moveAbility;

    [SerializeField]
    private Vector3 joystick;

    void Awake()
    {
        // A second Player only logs a message; the first one stays the Instance.
        if (instance != null && instance != this)
        {
            Debug.Log("There is more than one player in scene!");
        }
        else
        {
            instance = this;
        }

        // Animal's Awake runs after the instance is registered.
        base.Awake();
    }

    void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
    }

    protected override void Update()
    {
        base.Update();
    }
}
