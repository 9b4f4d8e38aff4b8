public sealed partial class FixtureGroup2
{
    /// <summary>
    /// The projection shape a group was built as; None for every group built another way.
    /// </summary>
    public enum GroupKind
    {
        None,
        VsProjection,
        PixelProjection
    }
}
