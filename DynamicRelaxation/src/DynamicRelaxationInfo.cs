using System;

using Grasshopper.Kernel;

namespace DynamicRelaxation
{
    /// <summary>
    /// Assembly metadata that Grasshopper reads when loading this library.
    /// </summary>
    public class DynamicRelaxationInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "DynamicRelaxation";
            }
        }
        public override System.Drawing.Bitmap Icon
        {
            get
            {
                //Return a 24x24 pixel bitmap to represent this GHA library.
                return null;
            }
        }
        public override string Description
        {
            get
            {
                //Return a short string describing the purpose of this GHA library.
                return "";
            }
        }
        /// <summary>
        /// This Id identifies the library. Keep it unchanged so saved definitions still resolve to
        /// it.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return new Guid("9ef7da96-6aab-4e67-a566-6f487b7a6d85");
            }
        }

        public override string AuthorName
        {
            get
            {
                // The author name and contact are returned as empty strings.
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
