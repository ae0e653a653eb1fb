using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.Search
{
	/// <summary>
	/// Collection of saved element search query objects
	/// </summary>
	public class SavedElementSearchQueryList : Collection<SavedElementSearchQuery>, ISerializableToXml
	{
		/// <summary>
		/// Occurs when queries are changed (added or removed).
		/// </summary>
		public event EventHandler QueriesChanged;

		/// <summary>
		/// Finds the matches for the specified language and elementtype
		/// </summary>
		/// <param name="language">The language.</param>
		/// <param name="elementType">Type of the element.</param>
		/// <returns></returns>
		public IEnumerable<SavedElementSearchQuery> FindMatches(string language, SearchableElementType elementType)
		{
			// Passes an empty name to IsMatch, which FindMatch does not do, so this can match
			// every query of the given language and element kind regardless of name, as opposed to
			// FindMatch, which pins a single entry.
			return from e in this where e.IsMatch(string.Empty, language, elementType) select e;
		}
		

		/// <summary>
		/// Finds the match with the specified name, language and elementtype
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="language">The language.</param>
		/// <param name="elementType">Type of the element.</param>
		/// <returns></returns>
		public SavedElementSearchQuery FindMatch(string name, string language, SearchableElementType elementType)
		{
			// Returns null when nothing matches. Save relies on that null to decide between adding
			// a new entry and overwriting an existing one.
			return (from e in this where e.IsMatch(name, language, elementType) select e).FirstOrDefault();
		}


		/// <summary>
		/// Saves the given search text with the given parameters to the list. If it already exists, it is overwritten.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="language">The language.</param>
		/// <param name="elementType">Type of the element.</param>
		/// <param name="queryText">The query text.</param>
		/// <returns>The saved (or overwritten, which is the same instance) SavedElementSearchQuery instance.</returns>
		public SavedElementSearchQuery Save(string name, string language, SearchableElementType elementType, string queryText)
		{
			// Empty strings are rejected like nulls, so a stored query never has an empty name,
			// language or text, and FindMatch's empty-name case cannot collide with a saved entry.
			if(string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}
			if(string.IsNullOrEmpty(language))
			{
				throw new ArgumentNullException("language");
			}
			if(string.IsNullOrEmpty(queryText))
			{
				throw new ArgumentNullException("queryText");
			}
			// None would make an entry no FindMatches call for a real element kind can ever find.
			if(elementType == SearchableElementType.None)
			{
				throw new ArgumentOutOfRangeException("elementType");
			}
			// Name, language and element kind together form the key: saving twice with the same
			// three values keeps one entry and replaces only its text.
			var toSave = this.FindMatch(name, language, elementType);
			if(toSave == null)
			{
				// new
				toSave = new SavedElementSearchQuery {ElementType = elementType, Language = language, Name = name, QueryText = queryText};
				// Add goes through the base InsertItem, which is not overridden here, so the
				// change event for a new entry comes only from the MarkAsChanged call below.
				this.Add(toSave);
			}
			else
			{
				// overwrite
				toSave.QueryText = queryText;
			}
			// Raised for both the add and the overwrite path, so listeners also hear about a
			// changed query text.
			MarkAsChanged();
			return toSave;
		}

		
		/// <summary>
		/// Serializes this instance to the writer specified.
		/// </summary>
		/// <param name="serializer">The serializer helper object to use.</param>
		/// <remarks>The Writer state must be Start. The method has to leave the writer state
		/// in the same state as it entered this method in. The serializer parameter has to be used
		/// to retrieve the correct XmlWriter to write to.
		/// </remarks>
		public void SerializeToWriter(ISerializer serializer)
		{
			// The fixed sort makes the written XML independent of insertion order, so saving the
			// same set of queries twice produces the same output.
			serializer.Writer.WriteStartElement("SavedSearchQueries");
			//note: linq ordering applies an ordinal ordering (for language and name), not a 'human' ordering, so we have to provide a comparer. 
			foreach(var savedQuery in this.OrderBy(e => e.ElementType)
										.ThenBy(e => e.Language, (IComparer<string>)ApplicationUtils.GetNameOrderingComparer())
										.ThenBy(e => e.Name, (IComparer<string>)ApplicationUtils.GetNameOrderingComparer()))
			{
				savedQuery.SerializeToWriter(serializer);
			}
			// Closes the element opened above so the writer leaves in the state it entered, as the
			// remarks require.
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes this instance from the reader specified.
		/// </summary>
		/// <param name="reader">The reader object to deserialize the xml data from.</param>
		/// <remarks>The Reader is positioned on the first element after the element
		/// which was returned for this instance by its parent.</remarks>
		public void DeserializeFromReader(XmlReader reader)
		{
			// The subtree reader confines reading to this element, so the loop cannot run past the
			// end of the list into a sibling element of the parent.
			using(var subTreeReader = reader.GetSubtreeReader())
			{
				while(subTreeReader.ReadNext())
				{
					// Elements with any other name are skipped rather than rejected.
					if(subTreeReader.LocalName == "SavedQuery")
					{
						var savedQueryToAdd = new SavedElementSearchQuery();
						savedQueryToAdd.DeserializeFromReader(subTreeReader);
						// Adds without any duplicate check, so an XML file holding two entries
						// with the same key loads both, and FindMatch then returns the first one.
						this.Add(savedQueryToAdd);
					}
				}
			}
		}
		
		
		#region Overridden Methods

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		protected override void RemoveItem(int index)
		{
			// Remove, RemoveAt and the other removal paths of Collection all end here, so every
			// removal raises the change event.
			base.RemoveItem(index);
			MarkAsChanged();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Marks as changed.
		/// </summary>
		private void MarkAsChanged()
		{
			this.QueriesChanged.RaiseEvent(this);
		}

		#endregion
	}
}
