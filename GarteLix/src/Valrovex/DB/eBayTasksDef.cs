/*
 * Eight string task codes. WADD, WMODIFY and WREMOVE are ADD, MODIFY and REMOVE with a leading W,
 * so a suffix test such as EndsWith("ADD") matches both forms.
 */
namespace Valrovex.DB
{
    public static class eBayTasksDef
    {
        public const string WITHINGADDEBAY = "WADD";
        public const string WITHINGMODIFYEBAY = "WMODIFY";
        public const string WITHINGREMOVEEBAY = "WREMOVE";
        public const string ADD = "ADD";
        public const string MODIFY = "MODIFY";
        public const string REMOVE = "REMOVE";
        public const string RESETERR = "RESETERR";
        public const string SHIPPED = "SHIPPED";
    }
}
