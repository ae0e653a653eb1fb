using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Sorting;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using Xunit;

namespace Algorithmia.Tests
{
	public class DataStructureAndExtensionTests
	{
		[Fact]
		public void MultiValueDictionaryKeepsUniqueValuesPerKey()
		{
			var dictionary = new MultiValueDictionary<string, int>();
			dictionary.Add("a", 1);
			// Adding the same value twice keeps one copy.
			dictionary.Add("a", 1);
			dictionary.AddRange("a", new[] { 2, 3 });
			Assert.Equal(new[] { 1, 2, 3 }, dictionary.GetValues("a", true).OrderBy(v => v));
			// For a missing key, GetValues gives an empty set when passed true and null when
			// passed false.
			Assert.Empty(dictionary.GetValues("missing", true));
			Assert.Null(dictionary.GetValues("missing", false));
			Assert.False(dictionary.ContainsKey("missing"));

			var other = new MultiValueDictionary<string, int>();
			other.Add("a", 4);
			other.Add("b", 5);
			dictionary.Merge(other);
			// Merge unions the value sets per key, so a holds 1, 2, 3 and 4.
			Assert.Equal(4, dictionary["a"].Count);
			Assert.Equal(new[] { 5 }, dictionary["b"]);
		}


		[Fact]
		public void ShellSortSortsInBothDirections()
		{
			// There are eleven values with a duplicate 3, so equal keys are sorted in both
			// directions.
			var values = new List<int> { 5, 3, 9, 1, 7, 3, 8, 2, 6, 4, 0 };
			values.Sort(SortAlgorithm.ShellSort, SortDirection.Ascending, (a, b) => a.CompareTo(b));
			Assert.Equal(new[] { 0, 1, 2, 3, 3, 4, 5, 6, 7, 8, 9 }, values);
			values.Sort(SortAlgorithm.ShellSort, SortDirection.Descending, (a, b) => a.CompareTo(b));
			Assert.Equal(new[] { 9, 8, 7, 6, 5, 4, 3, 3, 2, 1, 0 }, values);
		}


		[Fact]
		public void CollectionExtensionMethods()
		{
			var dictionary = new Dictionary<string, int> { { "a", 1 } };
			Assert.Equal(1, dictionary.GetValue("a"));
			Assert.Equal(0, dictionary.GetValue("b"));
			// A missing or null key gives the value type's default instead of throwing.
			Assert.Equal(0, dictionary.GetValue(null));

			var set = new HashSet<int> { 1 };
			set.AddRange(new[] { 1, 2 });
			Assert.Equal(2, set.Count);

			// SetEqual ignores order and duplicates: {1, 2, 2} equals {2, 1}.
			Assert.True(new[] { 1, 2, 2 }.SetEqual(new List<int> { 2, 1 }));
			Assert.False(new[] { 1, 2 }.SetEqual(new[] { 1 }));
			Assert.True(((List<int>)null).IsNullOrEmpty());
			Assert.True(new List<int>().IsNullOrEmpty());

			var grouped = new[] { "apple", "avocado", "banana" }.ToMultiValueDictionary(s => s[0]);
			Assert.Equal(2, grouped['a'].Count);

			var list = new List<string> { "x", "y" };
			list.SwapValues(0, 1);
			Assert.Equal(new[] { "y", "x" }, list);
		}


		[Fact]
		public void SystemExtensionMethods()
		{
			Assert.Equal("a-1", "{0}-{1}".AsFormatted("a", 1));
			Assert.Empty(((IEnumerable<int>)null).ToListSafe());

			object sender = null;
			EventHandler handler = (s, e) => sender = s;
			handler.RaiseEvent("me");
			Assert.Equal("me", sender);
			((EventHandler)null).RaiseEvent("nobody");
			string propertyName = null;
			PropertyChangedEventHandler propertyChanged = (s, e) => propertyName = e.PropertyName;
			propertyChanged.RaiseEvent(this, "Name");
			Assert.Equal("Name", propertyName);

			Assert.Equal("System.Collections.Generic.List`1[System.String]", typeof(List<string>).GetFullTypeName());
			Assert.Equal(0, typeof(int).GetDefaultValue(true));
			// With true, a string's default is the empty string; with false, it is null.
			Assert.Equal(string.Empty, typeof(string).GetDefaultValue(true));
			Assert.Null(typeof(string).GetDefaultValue(false));
		}
	}
}
