// Stands in for the UnityScript and Boo runtime libraries that Unity ships with its script
// compiler (UnityScript.Lang.dll, Boo.Lang.dll): the dynamic Array and the empty enumerator that
// the scripts in src/ use. Only the members src/ uses.
using System;
using System.Collections;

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

	/// <summary>What the UnityScript compiler returns from a coroutine-typed function that never yields.</summary>
	public static class UnityRuntimeServices
	{
		public static IEnumerator EmptyEnumerator => System.Array.Empty<object>().GetEnumerator();
	}
}

// Namespaces that src/ names only in using lines; each needs a type to exist.
namespace Boo { internal class BooNamespace { } }
namespace Boo.Lang.Runtime { internal class BooLangRuntimeNamespace { } }
namespace UnityScript { internal class UnityScriptNamespace { } }
namespace bb.api { internal class BbApiNamespace { } }
namespace bb.data { internal class BbDataNamespace { } }
namespace bb.util { internal class BbUtilNamespace { } }
namespace bb.impl { internal class BbImplNamespace { } }
