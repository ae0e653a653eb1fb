using System;

using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

// ReSharper disable once CheckNamespace
namespace SD.GalbeRa.ApplicationCore.EntityModel {
	/// <summary>
	/// Custom type which holds a pair of normal relationships which are each others reverse. Used to indicate IDs which have to be filled.
	/// Because the individual relationships are immutable, the pair is immutable as well
	/// </summary>
	public class NormalRelationshipPair : ReadOnlyPair<NormalRelationshipEdge, NormalRelationshipEdge> {
		/// <summary>
		/// CTor.
		/// </summary>
		/// <param name="firstRelationship">The first relationship.</param>
		/// <param name="secondRelationship">The second relationship.</param>
		public NormalRelationshipPair(NormalRelationshipEdge firstRelationship, NormalRelationshipEdge secondRelationship)
			: base(firstRelationship, secondRelationship) {
			// Both checks run only after the base constructor has stored the values. A null
			// argument still throws here, so no pair holding a null link is ever returned to the
			// caller.
			ArgumentVerifier.CantBeNull(firstRelationship, nameof(firstRelationship));
			ArgumentVerifier.CantBeNull(secondRelationship, nameof(secondRelationship));
		}


		/// <summary>
		/// Determines whether the specified System.Object is equal to the current System.Object.
		/// </summary>
		/// <param name="obj">The System.Object to compare with the current System.Object.</param>
		/// <returns>
		/// true if the specified System.Object is equal to the current System.Object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj) {
			// Null, or any object that is not a NormalRelationshipPair, is never equal, even a
			// plain ReadOnlyPair holding the same two links. Order is ignored, so a pair of A and
			// B equals a pair of B and A. Links are compared with ==, so this relies on how
			// NormalRelationshipEdge defines that operator.
			if(!(obj is NormalRelationshipPair rel)) {
				return false;
			}
			// equality is excactly the same, as there is only one way how two relationshippairs can equal: they have the same relationships and
			// are in the same direction, or they're opposite each other.
			return ((Value1 == rel.Value1) && (Value2 == rel.Value2)) || ((Value1 == rel.Value2) && (Value2 == rel.Value1));
		}

		/// <summary>
		/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()=>base.GetHashCode();
	}
}
