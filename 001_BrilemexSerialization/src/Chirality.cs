namespace Brilemex.Serialization
{
    /// <summary>
    /// Unity and Fbx are aliases, so they share the values of Left and Right.
    /// </summary>
    public enum Chirality
    {
        Left,
        Right,

        /// <summary>
        /// (L XYZ)
        /// </summary>
        Unity = Left,

        /// <summary>
        /// (R YZX)
        /// </summary>
        Fbx = Right,
    }
}
