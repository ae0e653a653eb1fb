using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.ApplicationCore.Xml
{
	/// <summary>
	/// Serializer class for projects (to lpt files)
	/// </summary>
	public class ProjectSerializer : ISerializer
	{
		#region Class Constructors

		/// <summary>
		/// CTor
		/// </summary>
		public ProjectSerializer()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectSerializer"/> class.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public ProjectSerializer(XmlWriter writer)
		{
			this.Writer = writer;
			this.NormalRelationshipEdgePerName = new Dictionary<string, NormalRelationshipEdge>();
			this.NamePerNormalRelationshipEdge = new Dictionary<NormalRelationshipEdge, string>();
		}

		#endregion

		#region ISerializer Members

		/// <summary>
		/// Gets the name ordering comparer, used for sorting of definition element names.
		/// </summary>
		/// <returns></returns>
		public StringComparer GetNameOrderingComparer() { return ApplicationUtils.GetNameOrderingComparer(); }


		/// <summary>
		/// Close the serializer. Call after serialize
		/// </summary>
		public void Close()
		{
			if(this.Writer != null)
			{
				this.Writer.Close();
			}
		}

		#endregion

		/// <summary>
		/// Adds a normal relationship edge to the dictionaries of normal relationships edges used during serialization
		/// </summary>
		/// <param name="toAdd">The edge to add.</param>
		public string AddNormalRelationshipEdgeToDictionaries(NormalRelationshipEdge toAdd)
		{
			string name;
			// Idempotent: an edge that already has a name keeps it, so every reference to the same
			// relationship in one save writes the same name.
			if(this.NamePerNormalRelationshipEdge.TryGetValue(toAdd, out name))
			{
				return name;
			}

			// The new name is made unique against the names handed out so far. Both maps are
			// updated together so they stay exact inverses.
			name = ApplicationUtils.CreateUniqueNormalRelationshipName(this.NormalRelationshipEdgePerName, toAdd);
			this.NamePerNormalRelationshipEdge.Add(toAdd, name);
			this.NormalRelationshipEdgePerName.Add(name, toAdd);
			return name;
		}


		/// <summary>
		/// Gets the name for the relationship from the dictionary of relationship names which are already in use.
		/// </summary>
		/// <param name="relationship">The relationship to get the name for</param>
		/// <returns>name if relationship already added to the dictionaries, or a new calculated name which is added as well.</returns>
		public string GetNameForNormalRelationshipEdgeFromDictionaries(NormalRelationshipEdge relationship)
		{
			string name;
			if(!this.NamePerNormalRelationshipEdge.TryGetValue(relationship, out name))
			{
				// Lazily assigns a name on the first request. Which name an edge gets therefore
				// depends on the order edges are first asked for.
				name = this.AddNormalRelationshipEdgeToDictionaries(relationship);
			}
			return name;
		}
		
		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the writer to write xml to.
		/// </summary>
		public XmlWriter Writer { get; set; }
		
		/// <summary>
		/// Gets the normal relationship edge per name dictionary. Is used in serialization and deserialization.
		/// </summary>
		public Dictionary<string, NormalRelationshipEdge> NormalRelationshipEdgePerName { get; private set; }
		
		/// <summary>
		/// Gets the name per normal relationship edge dictionary. Is used in serialization and deserialization.
		/// </summary>
		public Dictionary<NormalRelationshipEdge, string> NamePerNormalRelationshipEdge { get; private set; }
		#endregion
	}
}
