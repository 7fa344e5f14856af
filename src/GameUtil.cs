/*
 * Static math and colour helpers: angle wrapping, signed angles between vectors, and hex colour
 * parsing.
 */
using System.Globalization;
using UnityEngine;

public class GameUtil
{
    /// <summary>
    /// Wraps by whole turns into (-180, 180], e.g. 540 becomes 180 and -180 also becomes 180.
    /// </summary>
    public static float NormalizeAngle(float angle)
    {
        while (angle > 180f)
            angle -= 360f;

        while (angle <= -180f)
            angle += 360;

        return angle;
    }

    public static float Angle(Vector2 to)
    {
        return Angle(Vector2.right, to);
    }

    /// <summary>
    /// Vector2.Angle is unsigned (0 to 180), and the z of the cross product supplies the sign, so
    /// counter-clockwise is positive: right to up gives 90, right to down gives -90.
    /// </summary>
    public static float Angle(Vector2 from, Vector2 to)
    {
        Vector3 cross = Vector3.Cross(from, to);
        float angle = Vector2.Angle(from, to);
        return cross.z > 0 ? angle : -angle;
    }


    /// <summary>
    /// Accepts RRGGBB with an optional # or 0x prefix; any other length returns white, a
    /// six-character string with non-hex digits makes byte.Parse throw, and alpha is always 255.
    /// </summary>
    public static Color HexStringToColor(string hexstring)
    {
        if(hexstring.StartsWith("#")){
            hexstring = hexstring.Substring(1);    
        }

        if(hexstring.StartsWith("0x")){
            hexstring = hexstring.Substring(2);
        }

        if(hexstring.Length != 6){
            return Color.white;
        }

        byte r = byte.Parse(hexstring.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hexstring.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hexstring.Substring(4, 2), NumberStyles.HexNumber);

        return new Color32(r, g, b, 255);
    }
}
