using System.Text;

namespace Host
{
    static class LastScene
    {
        public static void Build() { }
        public static void Describe(StringBuilder s) { }
    }
}
