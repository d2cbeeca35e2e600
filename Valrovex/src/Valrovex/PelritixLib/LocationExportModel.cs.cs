/*
 * Data shapes for a location export: a flag for simple export and a list of named sheets, each
 * holding cards.
 */
using System.Collections.Generic;

namespace Valrovex.PelritixLib
{
    public class LocationExportNode
    {
        public string SheetName { get; set; }
        public List<Card> Cards { get; set; }
    }

    public class LocationExportModel
    {
        public bool IsSimpleExport { get; set; }

        public List<LocationExportNode> Nodes { get; set; }
    }
}
