using UnityEngine;

/// <summary>
/// Something to eat or carry. progress goes from 0 to 1 while it is eaten; size slows that down.
/// </summary>
public class Food : MonoBehaviour
{
    public float size = 1f;
    public float progress;
    public bool isBag;
    public bool cantBeGrabed;

    public bool isSpecial
    {
        get
        {
            return CompareTag("specialFood");
        }
    }

    /// <summary>
    /// The food of an item; a dead animal becomes food the size of the animal.
    /// </summary>
    public static Food Check(GameObject item)
    {
        Food food = item.GetComponent<Food>();
        if (food == null)
        {
            Animal animal = item.GetComponent<Animal>();
            if (animal != null)
            {
                food = item.AddComponent<Food>();
                food.size = animal.size;
            }
        }
        return food;
    }

    /// <summary>
    /// Eats amount of it and returns the share eaten; the last bite tells the eater and removes it.
    /// </summary>
    public float Eat(EatAbility eater, float amount)
    {
        float eaten = Mathf.Min(amount / size, 1f - progress);
        progress += eaten;
        if (progress >= 1f)
        {
            eater.Ate(size);
            Destroy(gameObject);
        }
        return eaten;
    }

    public void SetTrigger(bool isTrigger)
    {
        foreach (Collider c in GetComponentsInChildren<Collider>())
            c.isTrigger = isTrigger;
    }
}
