// Stand-in for Grasshopper: the description that the host reads from each plug-in assembly.
using System;
using System.Drawing;

namespace Grasshopper.Kernel
{
    public abstract class GH_AssemblyInfo
    {
        public virtual string Name
        {
            get { return ""; }
        }

        public virtual Bitmap Icon
        {
            get { return null; }
        }

        public virtual string Description
        {
            get { return ""; }
        }

        public virtual Guid Id
        {
            get { return Guid.Empty; }
        }

        public virtual string AuthorName
        {
            get { return ""; }
        }

        public virtual string AuthorContact
        {
            get { return ""; }
        }
    }
}
