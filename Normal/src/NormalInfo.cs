/*
 * Supplies the plugin-level metadata Grasshopper reads for this assembly: its name, an empty
 * description and empty author fields, no icon, and a fixed identifier.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace Normal
{
    public class NormalInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "Normal";
            }
        }
        public override Bitmap Icon
        {
            get
            {
                return null;
            }
        }
        public override string Description
        {
            get
            {
                return "";
            }
        }
        public override Guid Id
        {
            get
            {
                // Kept constant so Grasshopper recognises the same plugin on each load; it differs
                // from the component's own GUID.
                return new Guid("a1deee27-7053-468e-8670-8a50f1205759");
            }
        }

        public override string AuthorName
        {
            get
            {
                return "";
            }
        }
        public override string AuthorContact
        {
            get
            {
                return "";
            }
        }
    }
}
