using System.Text;

namespace Host
{
    static class CollecScene
    {
        public static void Build() { }
        public static void Describe(StringBuilder s) { }
    }
}
