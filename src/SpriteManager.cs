/*
 * Holds inspector-assigned sprites. GetSprite returns the first whose asset name matches, or null
 * when none does.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    private static SpriteManager instance;
    public static SpriteManager Instance { get { return instance; } }

    [SerializeField] private Sprite[] sprites;

    void Awake()
    {
        if (instance != null) Destroy(this);
        else instance = this;
    }

    public Sprite GetSprite(string name)
    {
        foreach (Sprite sp in sprites)
            if (sp.name == name) return sp;

        return null;
    }
}
