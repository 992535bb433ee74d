/*
 * Slnf states. The tracker is expected to send the member name, such as Rear.
 */
namespace Foundation.Core.BusinessLayer.DataStructures
{
    public enum EnumSlnfState
    {
        Auto,
        Front,
        Rear,
        Left,
        Right
    }
}
