using System;
using System.Collections.Generic;
using System.Linq;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Commandified list whose elements can be found by a key, which is produced from an element by a key producer func.
	/// </summary>
	/// <typeparam name="T">The type of the elements.</typeparam>
	/// <typeparam name="TKey">The type of the key.</typeparam>
	public class KeyedCommandifiedList<T, TKey> : CommandifiedList<T>
	{
		#region Class Member Declarations
		private readonly Func<T, TKey> _keyProducerFunc;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyedCommandifiedList{T, TKey}"/> class.
		/// </summary>
		/// <param name="keyProducerFunc">The func which produces the key of an element.</param>
		/// <param name="keyPropertyName">The name of the element's property which holds the key.</param>
		public KeyedCommandifiedList(Func<T, TKey> keyProducerFunc, string keyPropertyName)
			: this(keyProducerFunc, keyPropertyName, false)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="KeyedCommandifiedList{T, TKey}"/> class.
		/// </summary>
		/// <param name="keyProducerFunc">The func which produces the key of an element.</param>
		/// <param name="keyPropertyName">The name of the element's property which holds the key.</param>
		/// <param name="skipDuplicatesAdd">If true, adding an element which is already in the list is ignored.</param>
		public KeyedCommandifiedList(Func<T, TKey> keyProducerFunc, string keyPropertyName, bool skipDuplicatesAdd)
			: base(skipDuplicatesAdd)
		{
			if(keyProducerFunc == null)
			{
				throw new ArgumentNullException("keyProducerFunc");
			}
			_keyProducerFunc = keyProducerFunc;
		}


		/// <summary>
		/// Finds the first element with the key specified.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>The first element with the key specified, or the default value of T if there's none</returns>
		public T FindFirstByKey(TKey key)
		{
			return this.FirstOrDefault(e => EqualityComparer<TKey>.Default.Equals(_keyProducerFunc(e), key));
		}


		/// <summary>
		/// Determines whether the list contains an element with the key specified.
		/// </summary>
		/// <param name="key">The key.</param>
		public bool ContainsKey(TKey key)
		{
			return this.Any(e => EqualityComparer<TKey>.Default.Equals(_keyProducerFunc(e), key));
		}
	}
}
