using System;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
	/// <summary>
	/// Represents an external source for source elements, identified by their project path and guid.
	/// </summary>
	public class VsNetProjectReference
	{
		/// <summary>
		/// CTor
		/// </summary>
		public VsNetProjectReference()
		{
		}


		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object" /> to compare with the current <see cref="T:System.Object" />.</param>
		/// <returns>true if the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			var other = obj as VsNetProjectReference;
			if(other == null)
			{
				return false;
			}
			// Equality covers all three strings, so two references to the same project file for
			// different container names are not equal.
			return this.AbsoluteProjFilePath == other.AbsoluteProjFilePath
				   && this.ProjectGuidAsString == other.ProjectGuidAsString
				   && other.ForActiveSourceElementsContainerNameRaw == this.ForActiveSourceElementsContainerNameRaw;
		}


		/// <summary>
		/// Serves as a hash function for the <see cref="T:System.Object"/>, suitable
		/// for use in hashing algorithms and data structures like a hash table. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			int toReturn = 0;
			if(this.AbsoluteProjFilePath != null)
			{
				toReturn = this.AbsoluteProjFilePath.GetHashCode();
			}
			if(this.ProjectGuidAsString!=null)
			{
				// XOR only when a positive hash is already present; a zero or negative value so
				// far is replaced instead of combined.
				if(toReturn > 0)
				{
					toReturn ^= this.ProjectGuidAsString.GetHashCode();
				}
				else
				{
					toReturn = this.ProjectGuidAsString.GetHashCode();
				}
			}
			if(this.ForActiveSourceElementsContainerNameRaw != null)
			{
				if(toReturn > 0)
				{
					toReturn ^= this.ForActiveSourceElementsContainerNameRaw.GetHashCode();
				}
				else
				{
					toReturn = this.ForActiveSourceElementsContainerNameRaw.GetHashCode();
				}
			}
			// A zero or negative result is mapped to zero, so equal instances always hash the same.
			if(toReturn <= 0)
			{
				toReturn = 0;
			}
			return toReturn;
		}


		/// <summary>
		/// Gets or sets the absolute path to the .csproj file in the VSNET project.
		/// </summary>
		public string AbsoluteProjFilePath
		{
			get { return _absoluteProjFilePath; }
			set { _absoluteProjFilePath = value; }
		}


		/// <summary>
		/// String representation of the guid of the VSNET project.
		/// </summary>
		public string ProjectGuidAsString
		{
			get { return _projectGuidAsString; }
			set { _projectGuidAsString = value; }
		}


		/// <summary>
		/// Gets or sets the active source elements container name raw.
		/// </summary>
		/// <value>
		/// The active source elements container name raw.
		/// </value>
		public string ForActiveSourceElementsContainerNameRaw
		{
			get { return _forActiveSourceElementsContainerNameRaw; }
			set { _forActiveSourceElementsContainerNameRaw = value; }
		}


		/// <summary>
		/// Fields start as empty strings, so the null checks in GetHashCode only matter after a
		/// property is set to null.
		/// </summary>
		private string _forActiveSourceElementsContainerNameRaw = String.Empty;
		private string _projectGuidAsString = String.Empty;
		private string _absoluteProjFilePath = String.Empty;
	}
}
