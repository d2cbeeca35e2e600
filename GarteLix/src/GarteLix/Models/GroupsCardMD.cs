/*
 * Links one group to one card by their identifiers, which are held as strings.
 */
namespace GarteLix.Models {
    public class GroupsCardMD {
        public int Id { get; set; } // int
        public string GuidGroup { get; set; } // varchar
        public string GuidCard { get; set; } // varchar
    }
}
