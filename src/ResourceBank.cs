/*
 * Builds Resources paths from card attributes and loads sprites for colours, backgrounds, flavors,
 * illustrations and weight families. Colour and background names are ColorEnum integer values,
 * either negated for anti cards or joined with a hyphen for pairs. Each loader returns whatever
 * Resources.Load finds, which is null when nothing exists at the path.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceBank
{
    public static Sprite LoadColor(int color, int colorBis, bool anti)
    {
        // Logs both inputs here and the final path below on every call.
        Debug.Log(color + " " + colorBis);
        string path = "Sprites/Colors/";
        // colorBis GRAY means a single colour. With anti the name is negated, so colour 2 becomes
        // "-2".
        if (colorBis == (int)ColorEnum.GRAY)
        {
            path += anti ? -color : color;
        }
        else
        {
            // colorBis WHITE selects the shared "1-2-3" sprite. Otherwise the pair is used, so 1 and 3
            // give "1-3".
            if (colorBis == (int)ColorEnum.WHITE)
            {
                path += "1-2-3";
            }
            else
            {
                path += color + "-" + colorBis;
            }
        }

        Debug.Log(path);
        return Resources.Load<Sprite>(path);
    }

    public static Sprite LoadBackGround(bool anti, int color, int colorBis)
    {
        string path = "Sprites/Fonds/";
        // Unlike LoadColor, anti ignores colorBis entirely, so anti with color 2 and any colorBis
        // loads "Sprites/Fonds/-2".
        if (anti)
        {
            path += -color + "";
        }
        else
        {
            // Without anti, the path follows the same GRAY, WHITE and pair rules as LoadColor.
            if (colorBis == (int)ColorEnum.GRAY)
            {
                path += color + "";
            }
            else
            {
                if (colorBis == (int)ColorEnum.WHITE)
                {
                    path += "1-2-3";
                }
                else
                {
                    path += color + "-" + colorBis;
                }
            }
        }
        return Resources.Load<Sprite>(path);
    }

    public static Sprite LoadFlavor(int crochet, int filet)
    {
        // The name has spaces around the hyphen, so 1 and 2 give "Sprites/Flavors/1 - 2", unlike
        // the colour pairs.
        string path = "Sprites/Flavors/" + crochet.ToString() + " - " + filet.ToString();
        return Resources.Load<Sprite>(path);
    }

    public static Sprite LoadIllustration(int id)
    {
        return Resources.Load<Sprite>("Sprites/Illustrations/" + id);
    }

    public static Sprite LoadWeight(int family)
    {
        return Resources.Load<Sprite>("Sprites/Weight/" + family);
    }
}
