// Stand-in for the UnityScript and Boo runtime libraries (UnityScript.Lang, Boo.Lang, Boo.Lang.Runtime) that
// scripts compiled from UnityScript call: the dynamic Array, the built-in parse functions, callables and the
// runtime's operators, with Unity's rule that a destroyed object counts as null.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
    /// <summary>
    /// Supplies the runtime calls that scripts compiled from UnityScript make. RuntimeServices
    /// gives the dynamic '+', equality, truth and coercion rules, Array keeps an untyped list, and
    /// the builtins parse numbers and measure lengths. When either side of a comparison or a truth
    /// test is a UnityEngine.Object, the answer comes from that type's own == and bool conversion
    /// instead of reference or value checks. Array.Remove uses the same equality, so it drops the
    /// first element that compares equal, and numbers match across int and float. Conversions
    /// between text and numbers use the invariant culture.
    /// </summary>
    public interface ICallable
    {
        object Call(object[] args);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // UnityScript's '+': string concatenation when either side is a string, else numeric addition.
        public static string op_Addition(string a, string b) { return a + b; }
        public static string op_Addition(string a, object b) { return a + ToText(b); }
        public static string op_Addition(object a, string b) { return ToText(a) + b; }
        public static object op_Addition(object a, object b)
        {
            if (a is string || b is string || a == null || b == null) return ToText(a) + ToText(b);
            if (IsInteger(a) && IsInteger(b)) return Convert.ToInt32(a) + Convert.ToInt32(b);
            return Convert.ToDouble(a, CultureInfo.InvariantCulture) + Convert.ToDouble(b, CultureInfo.InvariantCulture);
        }
        static bool IsInteger(object o) { return o is int || o is long || o is short || o is byte || o is sbyte || o is ushort || o is uint; }
        static string ToText(object o)
        {
            if (o == null) return "";
            if (o is IFormattable) return ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture);
            return o.ToString();
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
        }

        public static bool EqualityOperator(object a, object b)
        {
            if (a is UnityEngine.Object || b is UnityEngine.Object)
                return (a as UnityEngine.Object) == (b as UnityEngine.Object) && (a == null || a is UnityEngine.Object) && (b == null || b is UnityEngine.Object);
            if (a == null || b == null) return a == b;
            if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
                return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
            return a.Equals(b);
        }

        public static bool ToBool(object o)
        {
            if (o == null) return false;
            if (o is UnityEngine.Object) return (UnityEngine.Object)o;
            if (o is bool) return (bool)o;
            if (o is string) return ((string)o).Length > 0;
            if (o is IConvertible) return Convert.ToDouble(o, CultureInfo.InvariantCulture) != 0;
            return true;
        }

        public static int UnboxInt32(object o) { return Convert.ToInt32(o, CultureInfo.InvariantCulture); }
    }
}

namespace UnityScript.Lang
{
    // UnityScript's dynamic Array.
    public class Array : CollectionBase
    {
        public Array() { }
        public Array(int capacity) { for (int i = 0; i < capacity; i++) InnerList.Add(null); }
        public Array(IEnumerable items) { foreach (object o in items) InnerList.Add(o); }

        public static implicit operator Array(System.Array a) { return new Array(a); }

        // UnityScript's Array holds nulls.
        protected override void OnValidate(object value) { }

        public int length { get { return InnerList.Count; } }
        public object this[int i] { get { return InnerList[i]; } set { InnerList[i] = value; } }
        public void Add(object o) { InnerList.Add(o); }
        public void Push(object o) { InnerList.Add(o); }
        public void Remove(object o)
        {
            for (int i = 0; i < InnerList.Count; i++)
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(InnerList[i], o)) { InnerList.RemoveAt(i); return; }
        }
        public object Pop()
        {
            object o = InnerList[InnerList.Count - 1];
            InnerList.RemoveAt(InnerList.Count - 1);
            return o;
        }
        public int Unshift(object o, params object[] more)
        {
            InnerList.InsertRange(0, more);
            InnerList.Insert(0, o);
            return InnerList.Count;
        }
        public Array Reverse() { InnerList.Reverse(); return this; }
        public System.Array ToBuiltin(Type type)
        {
            System.Array a = System.Array.CreateInstance(type, InnerList.Count);
            for (int i = 0; i < InnerList.Count; i++) a.SetValue(InnerList[i], i);
            return a;
        }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string s)
        {
            int i = 0, sign = 1;
            s = (s ?? "").Trim();
            if (s.StartsWith("-")) { sign = -1; i = 1; }
            long v = 0;
            for (; i < s.Length && char.IsDigit(s[i]); i++) v = v * 10 + (s[i] - '0');
            return (int)(sign * v);
        }
        public static int parseInt(float f) { return (int)f; }
        public static int parseInt(int i) { return i; }
        public static float parseFloat(string s)
        {
            float f;
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : float.NaN;
        }
        public static float parseFloat(float f) { return f; }
        public static float parseFloat(int i) { return i; }
    }

    public static class Extensions
    {
        public static int get_length(string s) { return s.Length; }
        public static int get_length(System.Array a) { return a.Length; }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object o)
        {
            if (o == null) return new object[0].GetEnumerator();
            IEnumerable e = o as IEnumerable;
            if (e != null) return new ArrayList(e as ICollection ?? new ArrayList(ToList(e))).GetEnumerator();
            return ((IEnumerator)o);
        }
        static ArrayList ToList(IEnumerable e) { ArrayList l = new ArrayList(); foreach (object o in e) l.Add(o); return l; }
    }
}
