// Stand-in for the Boo and UnityScript runtime helpers that the engine ships with.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // Callers use it only where the value is already of the type asked for.
        public static object Coerce(object value, Type toType)
        {
            return value;
        }

        public static string op_Addition(string lhs, string rhs)
        {
            return lhs + rhs;
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();
    }
}
