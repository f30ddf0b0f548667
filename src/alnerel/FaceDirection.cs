/*
 * Defines the four directions a facing can take.
 */
namespace alnerel
{
    /// <summary>
    /// Members default to the values 0 through 3, in listed order.
    /// </summary>
    public enum FaceDirection { up, down, left, right }
}
