/*
 * Contract that takes pose samples plus a target directory and file name, returning a string.
 */
using System.Collections.Generic;

namespace Brilemex
{
    public interface IExporter
    {
        string Export(List<PoseSample> samples, string directory, string fileName);
    }
}
