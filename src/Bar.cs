/*
 * Shows an integer fill level, either by toggling child background objects or by resizing a tiled
 * image's width in proportion to total. Setting Fill applies the change at once. Start records the
 * tiled image's original size before clearing the bar to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
    public enum Type
    {
        LayoutGroup,
        Tiled
    }

    public Type type;

    [SerializeField] int fill;
    public GameObject[] childsBgs;
    public Image onTiles;

    public int Fill
    {
        get
        {
            return fill;
        }
        set
        {
            fill = value;
            switch (type)
            {
                case Type.LayoutGroup:
                    for (int i = 0; i < childsBgs.Length; i++)
                    {
                        // Children with an index below fill are shown, so fill 3 shows
                        // childsBgs[0] through childsBgs[2].
                        childsBgs[i].SetActive(i < fill);
                    }
                    break;
                case Type.Tiled:
                    Vector2 newSize = originSize;
                    // Width scales linearly: with total 10 and an original width of 200, fill 4
                    // gives 80.
                    newSize.x = (originSize.x * fill) / total;
                    onTiles.rectTransform.sizeDelta = newSize;
                    break;
                default:
                    break;
            }
        }
    }

    private Vector2 originSize;
    private Rect originRect;

    public int total = 10;

    // Use this for initialization
    void Start()
    {
        if (type == Type.Tiled)
            originSize = onTiles.rectTransform.sizeDelta;
        Fill = 0;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
