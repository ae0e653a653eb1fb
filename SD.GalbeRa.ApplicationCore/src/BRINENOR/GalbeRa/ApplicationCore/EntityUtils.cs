using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	// Class providing static utility methods for entities.
	public class EntityUtils
	{		
		// private construtor
		private EntityUtils() {}

		/// <summary>Converts the relation type passed in into its string representation.</summary>
		/// <returns>A string representation for the relation type passed in.
		/// These values are (m:n), (m:1), (1:n) or (1:1)</returns>
		/// <param name="relationType">Type of the relation.</param>
		public static string RelationType2String(EntityRelationType relationType)
		{
			// Stays empty for any value not listed in the switch.
			string toReturn="";			

			// Unknown enum values fall through and give an empty string.
			switch(relationType)
			{
				case EntityRelationType.ManyToMany:
					toReturn = "(m:n)";
					break;
				case EntityRelationType.ManyToOne:
					toReturn = "(m:1)";
					break;
				case EntityRelationType.OneToMany:
					toReturn = "(1:n)";
					break;
				case EntityRelationType.OneToOne:
					toReturn = "(1:1)";
					break;
			}
			return toReturn;
		}
	}
}
