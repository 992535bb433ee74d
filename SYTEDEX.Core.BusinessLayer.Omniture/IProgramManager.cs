/*
 * Looks up a stored Program by its number.
 */
using Foundation.Core.BusinessLayer.DataStructures;

namespace Foundation.Core.BusinessLayer.DBManager
{
    public interface IProgramManager
    {
        Program GetProgram(int programNumber);
    }
}
