/// <summary>
/// The colour roles a skin defines. None marks a target that is left alone.
/// </summary>
public enum SkinColorType
{
    None,
    Primary,
    Secondary,
    Background,
    Obstacle,
    Text,
    Fog
}
