using System.Text;

namespace Host
{
    static class Samples
    {
        public static void Build() { }
        public static void Describe(StringBuilder s) { }
    }
}
