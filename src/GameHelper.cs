/// <summary>
/// Extension methods that parse a string to int or float, throwing on invalid text.
/// </summary>
public static class GameHelper
{
    public static int ToInt(this string str)
    {
        return int.Parse(str);
    }
    public static float ToFloat(this string str)
    {
        return float.Parse(str);
    }
}
