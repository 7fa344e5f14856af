/*
 * Describes one snake skin built from a SkinConfig. The constructor copies index, name, type and
 * cost. Except for the random skin, it also loads head and body sprites from
 * GameManager.skinSprites by name-based keys, parses the colour and loads an optional effect
 * prefab from Resources. GetBodySprite and GetBodyShadowSprite map a body segment's position to a
 * sprite index according to bodySpriteType.
 */
using UnityEngine;

[System.Serializable]
public class Skin
{
    public int index;
    public string name;
    public int type; // 0玩家和ai皆可用，1仅玩家可用（当前未使用该属性）
    public int cost;

    public Sprite headSprite;
    public Sprite headShadowSprite;
    public Sprite[] bodySprites;
    public Sprite[] bodyShadowSprites;
    public int bodySpriteType; // >0 last n sprites, =0 cycled, <0 first n sprites
    public Color color;
    public GameObject effect;

    public Skin(int index, GameManager.SkinConfig config)
    {
        this.index = index;
        name = config.name;
        type = config.type;
        cost = config.cost;

        // The random skin keeps its sprite arrays null, so both Get methods return null for it.
        if (!IsRandom())
        {
            headSprite = GameManager.instance.skinSprites[config.name + "_head"];

            // Keys are name_body for slot 0 and name_body1, name_body2 and so on after that, so
            // bodySpriteCount must be at least 1 and every key must exist.
            bodySprites = new Sprite[config.bodySpriteCount];
            bodySprites[0] = GameManager.instance.skinSprites[config.name + "_body"];

            bodyShadowSprites = new Sprite[config.bodySpriteCount];

            for (int i = 1; i < bodySprites.Length; i++)
            {
                bodySprites[i] = GameManager.instance.skinSprites[config.name + "_body" + i];
            }

            bodySpriteType = config.bodySpriteType;

            color = GameUtil.HexStringToColor(config.hexColor);

            if (!string.IsNullOrEmpty(config.effect))
            {
                effect = Resources.Load<GameObject>("Effects/" + config.effect);
            }
        }
    }

    public bool IsRandom()
    {
        return name == GameManager.RANDOM_SKIN;
    }

    public Sprite GetBodySprite(int index, int count)
    {
        if (bodySprites == null) return null;

        if (bodySpriteType > 0)
        {
            // last n sprites
            if (index >= bodySprites.Length)
            {
                // For a positive type, segments past the array use sprite min(type, Length-1);
                // with 4 sprites and type 2, segment 7 uses sprite 2.
                index = Mathf.Min(bodySpriteType, bodySprites.Length - 1);
            }
        }
        else if (bodySpriteType < 0)
        {
            // first n sprites
            index = count - index - 1;
            // A negative type counts from the tail. With count 10, segment 8 maps to sprite 1, and
            // segment 2 maps to 7, which with 4 sprites and type -3 falls back to sprite 3.
            if (index >= bodySprites.Length)
            {
                index = Mathf.Min(-bodySpriteType, bodySprites.Length - 1);
            }
        }
        else
        {
            // cycle all sprites
            index %= bodySprites.Length;
        }

        // In the cycled case, 3 sprites and segment 7 give sprite 1.
        return bodySprites[index];
    }

    public Sprite GetBodyShadowSprite(int index, int count)
    {
        // Applies the same index mapping as GetBodySprite, but against the shadow array's length.
        if (bodyShadowSprites == null) return null;

        if (bodySpriteType > 0)
        {
            // last n sprites
            if (index >= bodyShadowSprites.Length)
            {
                index = Mathf.Min(bodySpriteType, bodyShadowSprites.Length - 1);
            }
        }
        else if (bodySpriteType < 0)
        {
            // first n sprites
            index = count - index - 1;
            if (index >= bodyShadowSprites.Length)
            {
                index = Mathf.Min(-bodySpriteType, bodyShadowSprites.Length - 1);
            }
        }
        else
        {
            // cycle all sprites
            index %= bodyShadowSprites.Length;
        }

        return bodyShadowSprites[index];
    }
}
