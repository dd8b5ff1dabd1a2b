/// <summary>
/// A suit the player owns.
/// </summary>
public class SkinData
{
    public int SkinID;
}
