using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace Angler
{
    /// <summary>
    /// Assembly description that Grasshopper reads when loading this library.
    /// </summary>
    public class AnglerInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "Angler";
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
        public override Guid Id
        {
            get
            {
                // This Guid identifies the library and must stay unchanged once definitions depend
                // on it.
                return new Guid("c016e830-5e58-44dc-a8f9-d0c8c6c86c6f");
            }
        }

        public override string AuthorName
        {
            get
            {
                //Return a string identifying you or your company.
                return "";
            }
        }
        public override string AuthorContact
        {
            get
            {
                //Return a string representing your preferred contact details.
                return "";
            }
        }
    }
}
