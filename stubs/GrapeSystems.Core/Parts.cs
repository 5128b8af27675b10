// Stand-in for the drawing engine GrapeSystems.Core, which can't be had here: the part base
// class, a list of parts and a group of parts.
using System.Collections.Generic;

namespace GrapeSystems.Core.Parts
{
    public class PartsBase
    {
        public bool Printable { get; set; } = true;
    }

    public class PartsCollection : List<PartsBase>
    {
    }
}

namespace GrapeSystems.Core.Parts.Group
{
    public class GroupBase : PartsBase
    {
        public PartsCollection PartsList { get; } = new PartsCollection();
    }
}
