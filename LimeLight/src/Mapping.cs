/// <summary>
/// Mutable struct pairing a ColorSwatch key with a LevelTrack value.
/// </summary>
public struct Mapping
{
    public ColorSwatch Key;

    public LevelTrack Value;

    public Mapping(ColorSwatch color, LevelTrack level) {
        this.Key = color;
        this.Value = level;
    }
}
