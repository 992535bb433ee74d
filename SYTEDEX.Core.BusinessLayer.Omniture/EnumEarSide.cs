/*
 * Picks the left, right or both sides. Left is the default value.
 */
namespace Foundation.Core.BusinessLayer.DataStructures
{
    public enum EnumEarSide
    {
        Left,
        Right,
        Both
    }
}
