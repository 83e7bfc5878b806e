/// <summary>
/// Holds Unity tag names as static string constants to compare against GameObject tags, such as
/// glass, water, metal or wood.
/// </summary>
public class WorldTag
{
    public static string Tag_Glass = "Glass";
    public static string Tag_Plane = "Plane";
    public static string Tag_Water = "Water";
    public static string Tag_Metal = "Metal";
    public static string Tag_Wood = "Wood";
    public static string Tag_Meat = "Meat";
    public static string Tag_Floor = "Floor";
    public static string Tag_EE = "EE";
}
