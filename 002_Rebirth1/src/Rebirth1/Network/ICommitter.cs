/*
 * Contract to stage lists of objects, commit them, and report completion.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface ICommitter
    {
        void stage(List<object> data);
        void commit();
        bool Completed { get; }
    }
}
