using System.Collections.Generic;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// The lists the user can see and add to (dict\lists.json): the list files of the data folder,
    /// with the user's additions in a ".cus" file beside each.
    /// </summary>
    public class KLists
    {
        public List<KList> Lists = new List<KList>();
    }

    public class KList
    {
        public string FileName;
        /// <summary>kacl, kacw or kpro</summary>
        public string ListType;
        public string Subfolder;
        public string Description;
        public bool Editable;
        public bool Custom;

        public override string ToString()
        {
            return FileName;
        }
    }
}
