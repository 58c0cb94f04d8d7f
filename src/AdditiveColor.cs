using System;

/// <summary>
/// WHITE is set to 0, so RED=1, BLUE=2, GREEN=3, GRAY=4.
/// </summary>
public enum ColorEnum { WHITE = 0, RED, BLUE, GREEN, GRAY };

public class AdditiveColor
{
    /// <summary>
    /// Convert a color on int to a color on ColorEnum
    /// </summary>
    public static ColorEnum IntToColorEnum(int color)
    {
        // The cast is unchecked. Values outside 0-4 pass through.
        return (ColorEnum)color;
    }


    public static int ColorEnumToInt(ColorEnum color)
    {
        return (int)color;
    }
}
