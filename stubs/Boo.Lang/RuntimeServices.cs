// Stand-in for the Boo language runtime (Boo.Lang, Boo.Lang.Runtime) that the files converted
// from the engine's JavaScript dialect call: string concatenation and object equality.
using System;
using System.Globalization;

namespace Boo.Lang
{
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // a string and a value give their concatenation as a string
        public static string op_Addition(string left, object right) { return left + Text(right); }
        public static string op_Addition(string left, string right) { return left + right; }

        static string Text(object v)
        {
            return v is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : Convert.ToString(v);
        }

        // compares like == on objects: the same object, or equal values
        public static bool EqualityOperator(object left, object right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (left is UnityEngine.Object ul && right is UnityEngine.Object ur) return ul == ur;
            return left != null && left.Equals(right);
        }
    }
}
