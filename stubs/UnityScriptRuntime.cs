// Stands in for the UnityScript and Boo runtime libraries that Unity ships with its script
// compiler (UnityScript.Lang.dll, Boo.Lang.dll): the dynamic Array, the iteration helpers and the
// runtime services that the decompiled scripts in src/ call. Only the members src/ uses.
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable Array: a list of objects.</summary>
	public class Array : CollectionBase
	{
		public Array() { }

		public Array(params object[] items)
		{
			if (items != null) InnerList.AddRange(items);
		}

		public int length => Count;

		public object this[int index] => InnerList[index];

		public void push(object value) => InnerList.Add(value);

		public void Push(object value) => InnerList.Add(value);

		public void Add(object value) => InnerList.Add(value);

		/// <summary>Copies the elements into a new typed array, e.g. string[] for typeof(string).</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, Count);
			InnerList.CopyTo(result);
			return result;
		}
	}

	/// <summary>Helpers the UnityScript compiler emits for "for (x in collection)" loops.</summary>
	public static class UnityRuntimeServices
	{
		public static IEnumerator EmptyEnumerator => System.Array.Empty<object>().GetEnumerator();

		/// <summary>Null iterates nothing; a list is iterated so that Update can write back.</summary>
		public static IEnumerator GetEnumerator(object collection)
		{
			if (collection == null) return EmptyEnumerator;
			if (collection is IList list) return new ListEnumerator(list);
			return ((IEnumerable)collection).GetEnumerator();
		}

		/// <summary>
		/// Writes the loop variable back into a list at the current position. Other collections
		/// (a Hashtable gives DictionaryEntry copies) are left alone: writing into them would
		/// break the enumeration or put back an entry the loop has just removed.
		/// </summary>
		public static void Update(IEnumerator enumerator, object newValue)
		{
			if (enumerator is ListEnumerator e) e.Set(newValue);
		}

		private class ListEnumerator : IEnumerator
		{
			private readonly IList list;
			private int index = -1;

			public ListEnumerator(IList list) { this.list = list; }

			public object Current => list[index];

			public bool MoveNext() => ++index < list.Count;

			public void Reset() => index = -1;

			public void Set(object value) => list[index] = value;
		}
	}
}

namespace Boo.Lang.Runtime
{
	/// <summary>Boo's runtime operators, as the decompiled scripts call them.</summary>
	public static class RuntimeServices
	{
		/// <summary>Same reference, else the left operand's Equals (so an engine object's own rules apply).</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null) return rhs.Equals(lhs);
			return lhs.Equals(rhs);
		}

		public static int UnboxInt32(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);

		public static float UnboxSingle(object value) => Convert.ToSingle(value, CultureInfo.InvariantCulture);

		public static bool UnboxBoolean(object value) => Convert.ToBoolean(value, CultureInfo.InvariantCulture);

		/// <summary>Null and values already of the type pass through; numbers and strings convert; anything else throws.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		// "+" with a string operand: concatenation, a null operand counting as "".
		public static string op_Addition(string lhs, string rhs) => string.Concat(lhs, rhs);

		public static string op_Addition(string lhs, object rhs) => string.Concat(lhs, rhs);

		public static string op_Addition(object lhs, string rhs) => string.Concat(lhs, rhs);
	}
}

// Namespaces that src/ names only in using lines; each needs a type to exist.
namespace Boo { internal class BooNamespace { } }
namespace UnityScript { internal class UnityScriptNamespace { } }
namespace bb.api { internal class BbApiNamespace { } }
namespace bb.data { internal class BbDataNamespace { } }
namespace bb.util { internal class BbUtilNamespace { } }
namespace bb.impl { internal class BbImplNamespace { } }
