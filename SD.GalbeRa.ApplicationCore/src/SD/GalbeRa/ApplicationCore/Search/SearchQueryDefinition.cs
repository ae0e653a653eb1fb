using System;
using System.ComponentModel;
using System.Reflection;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.Search
{
	/// <summary>
	/// Class which encapsulates a search query.
	/// </summary>
	public class SearchQueryDefinition : INotifyPropertyChanged
	{
		private string _name, _queryText;
		private SearchableElementType _elementType;
		private Assembly _compiledAssembly;
		private bool _requiresCompilation;
		private SearchQueryLanguageType _languageType;
		private enum SearchQueryChangeType
		{
			Name,
			Language,
			QueryText,
			SearchElementType
		}
		/// <summary>
		/// PropertyChanged event.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;


		/// <summary>
		/// Initializes a new instance of the <see cref="SearchQueryDefinition"/> class using C# as the language.
		/// </summary>
		/// <param name="name">The name.</param>
		public SearchQueryDefinition(string name) : this(name, SearchQueryLanguageType.CSharp)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="SearchQueryDefinition"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="languageType">Type of the language as the user is supposed to write it.</param>
		public SearchQueryDefinition(string name, SearchQueryLanguageType languageType)
		{
			_name = name;
			_queryText = string.Empty;
			_languageType = languageType;
			_elementType = SearchableElementType.None;
			_requiresCompilation = true;
			_compiledAssembly = null;
		}


		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// For example, a new definition named "Orders" gives "Orders (None)".
			return string.Format("{0} ({1})", this.Name, this.ElementType);
		}


		/// <summary>
		/// Marks the element as changed and performs actions when changed
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		private void MarkElementAsChanged(SearchQueryChangeType typeOfChange)
		{
			// Handlers are notified before the query text is cleared below, so during a Language
			// or SearchElementType notification QueryText still holds the old text.
			string propertyName = (typeOfChange == SearchQueryChangeType.Language) ? "LanguageType" :
				((typeOfChange == SearchQueryChangeType.SearchElementType) ? "ElementType" : typeOfChange.ToString());
			this.PropertyChanged.RaiseEvent(this, propertyName);
			switch (typeOfChange)
			{
				case SearchQueryChangeType.Language:
					// clear querytext
					_queryText = string.Empty;
					this.PropertyChanged.RaiseEvent(this, "QueryText");
					break;
				case SearchQueryChangeType.Name:
					// Description is built from Name and ElementType, so it is reported whenever
					// either of them changes.
					this.PropertyChanged.RaiseEvent(this, "Description");
					break;
				case SearchQueryChangeType.QueryText:
					_requiresCompilation = true;
					break;
				case SearchQueryChangeType.SearchElementType:
					// clear querytext
					_queryText = string.Empty;
					this.PropertyChanged.RaiseEvent(this, "QueryText");
					this.PropertyChanged.RaiseEvent(this, "Description");
					break;
			}
			// Runs on every kind of change, including a rename, so any change discards the
			// compiled assembly and sets RequiresCompilation to true.
			this.CompiledAssembly = null;
		}


		/// <summary>
		/// Gets a value indicating whether this <see cref="SearchQueryDefinition"/> is runnable, i.e.
		/// the QueryText has more than 0 characters and the ElementType isn't set to None.
		/// </summary>
		public bool IsRunnable
		{
			// Changing the language or the element type clears the text, so the query is not
			// runnable again until new text is set.
			get { return (!string.IsNullOrEmpty(this.QueryText) && this.ElementType != SearchableElementType.None); }
		}

		/// <summary>
		/// Gets or sets the compiled assembly. 
		/// </summary>
		public Assembly CompiledAssembly
		{
			get { return _compiledAssembly; }
			set
			{
				_compiledAssembly = value;
				// A null assembly means the query must be compiled again; assigning any non-null
				// assembly marks it as compiled.
				_requiresCompilation = (_compiledAssembly == null);
			}
		}


		/// <summary>
		/// Gets a value indicating whether this search query requires compilation.
		/// </summary>
		public bool RequiresCompilation
		{
			get { return _requiresCompilation; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name
		{
			get { return _name;}
			set
			{
				// Null is ignored and leaves the current name, so no change is reported.
				if((_name != value) && (value != null))
				{
					_name = value;
					this.MarkElementAsChanged(SearchQueryChangeType.Name);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the language used to perform the query with.
		/// </summary>
		public SearchQueryLanguageType LanguageType
		{
			get { return _languageType;}
			set
			{
				if(_languageType != value)
				{
					_languageType = value;
					this.MarkElementAsChanged(SearchQueryChangeType.Language);
				}
			}
		}

		/// <summary>
		/// Gets or sets the query text.
		/// </summary>
		public string QueryText
		{
			get { return _queryText;}
			set
			{
				if((_queryText != value) && (value != null))
				{
					_queryText = value;
					this.MarkElementAsChanged(SearchQueryChangeType.QueryText);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the element to return in a query with this query definition. 
		/// </summary>
		public SearchableElementType ElementType
		{
			get { return _elementType; }
			set
			{
				if(_elementType != value)
				{
					_elementType = value;
					this.MarkElementAsChanged(SearchQueryChangeType.SearchElementType);
				}
			}
		}

		/// <summary>
		/// Gets a description for this querydefinition, which at the moment is the result of ToString.
		/// </summary>
		public string Description
		{
			get { return this.ToString();}
		}
	}
}
