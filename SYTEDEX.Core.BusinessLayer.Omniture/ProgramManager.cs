using System.Collections.Generic;
using Foundation.Core.BusinessLayer.DataStructures;

namespace Foundation.Core.BusinessLayer.DBManager
{
    public class ProgramManager : IProgramManager
    {
        public Dictionary<int, Program> Programs = new Dictionary<int, Program>();

        /// <summary>
        /// Returns null for a program number that is not held.
        /// </summary>
        public Program GetProgram(int programNumber)
        {
            Program program;
            Programs.TryGetValue(programNumber, out program);
            return program;
        }
    }
}
