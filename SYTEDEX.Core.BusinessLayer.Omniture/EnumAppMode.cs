/*
 * App modes. NotAssigned is the default value, being the first member.
 */
namespace Foundation.Core.BusinessLayer.DataStructures
{
    public enum EnumAppMode
    {
        NotAssigned,
        Begin,
        Normal,
        Offline
    }
}
