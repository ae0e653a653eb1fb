using System;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// This class contains a description of a correction a user can apply to the error. If no operation for this correction is specified
	/// the correction is just guidance. If an operation is specified, it can be run by the framework on behalf of the user. This is specified by a Func object which returns
	/// true if the operation was successful so the owning message can be removed
	/// </summary>
	public class Correction
	{
		private CorrectableMessage _parent;
		private CorrectionActionType _defaultActionType;


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="parent">Correctable message this correction belongs to.</param>
		/// <param name="description">Description of the correction.</param>
		/// <param name="sortOrder">The sort order in the collection for this parent.</param>
		internal Correction(CorrectableMessage parent, string description, int sortOrder) : this(parent, description, sortOrder, (Func<bool>)null, null)
		{ }


		/// <summary>
		/// CTor for Go Location action
		/// </summary>
		/// <param name="parent">Correctable message this correction belongs to.</param>
		/// <param name="description">Description of the correction.</param>
		/// <param name="sortOrder">The sort order in the collection for this parent.</param>
		/// <param name="goLocationFunc">The go to location function.</param>
		internal Correction(CorrectableMessage parent, string description, int sortOrder, Action goLocationFunc) :
			this(parent, description, sortOrder, null, goLocationFunc)
		{ }


		/// <summary>
		/// CTor for correction function
		/// </summary>
		/// <param name="parent">Correctable message this correction belongs to.</param>
		/// <param name="description">Description of the correction.</param>
		/// <param name="sortOrder">The sort order in the collection for this parent.</param>
		/// <param name="correctionFunc">The correction function.</param>
		internal Correction(CorrectableMessage parent, string description, int sortOrder, Func<bool> correctionFunc) :
			this(parent, description, sortOrder, correctionFunc, null)
		{ }

		
		/// <summary>
		/// CTor for aggregated actions. 
		/// </summary>
		/// <param name="parent">Correctable message this correction belongs to.</param>
		/// <param name="description">Description of the correction.</param>
		/// <param name="sortOrder">The sort order in the collection for this parent.</param>
		/// <param name="correctionFunc">The correction func, covering all the correctable items.</param>
		/// <param name="goLocationFunc">The go location func, which covers all the goto locatibale items</param>
		internal Correction(CorrectableMessage parent, string description, int sortOrder, Func<bool> correctionFunc, Action goLocationFunc)
		{
			ArgumentVerifier.CantBeNull(parent, nameof(parent));
			ArgumentVerifier.CantBeNull(description, nameof(description));
			// A correction is either executable or navigational, never both; ActionType relies on
			// this when choosing between them.
			if((correctionFunc != null) && (goLocationFunc != null))
			{
				throw new ArgumentException("Both correctionFunc and goLocationFunc are set to a value, though a Correction can have just one of them set to a non-null value");
			}

			Description = description;
			SortOrder = sortOrder;
			CorrectionFunc = correctionFunc;
			GoLocationFunc = goLocationFunc;
			_parent = parent;
			this._defaultActionType = CorrectionActionType.None;
		}
		

		/// <summary>
		/// Performs this correction. Performing a correction on its own doesn't bear anything, it's just delegating the call to the parent.
		/// </summary>
		public void Perform()
		{
			// For steps nothing happens, which avoids the NotSupportedException PerformCorrection
			// would throw.
			if(_parent.CorrectionsAreChoices)
			{
				_parent.PerformCorrection(this);
			}
		}


		#region Class Property Definitions

		/// <summary>
		/// The correction func, if set
		/// </summary>
		internal Func<bool> CorrectionFunc { get; private set; }


		/// <summary>
		/// The go to location func, if set
		/// </summary>
		internal Action GoLocationFunc { get; private set; }


		/// <summary>
		/// Description of the correction.
		/// </summary>
		public string Description { get; private set; }


		/// <summary>
		/// Gets the sort order of this correction for the parent.
		/// </summary>
		public int SortOrder { get; private set; }
		

		/// <summary>
		/// Gets the type of the action of the correction. This doesn't indicate the choice or step mode of the correction.
		/// </summary>
		public CorrectionActionType ActionType
		{
			get
			{
				CorrectionActionType toReturn = _defaultActionType;
				// An explicitly assigned type wins; otherwise it follows whichever func is set,
				// and stays None for pure guidance.
				if(toReturn == CorrectionActionType.None)
				{
					if(CorrectionFunc != null)
					{
						toReturn = CorrectionActionType.Execute;
					}
					else
					{
						if(GoLocationFunc != null)
						{
							toReturn = CorrectionActionType.GoLocation;
						}
					}
				}
				return toReturn;
			}
			set { _defaultActionType = value; }
		}


		/// <summary>
		/// Gets a string representation of the ActionType
		/// </summary>
		public string ActionTypeAsString
		{
			get
			{
				switch(ActionType)
				{
					case CorrectionActionType.Execute:
						return "Perform";
					case CorrectionActionType.GoLocation:
						return "Go there";
					default:
						return "Unknown";
				}
			}
		}


		/// <summary>
		/// Gets the string representation of the collection type which it's a member of.
		/// </summary>
		public string CollectionTypeAsString
		{
			get
			{
				if(_parent.CorrectionsAreChoices)
				{
					// SortOrder is shown as given, e.g. 2 becomes "Choice 2" or "Step 2"; it is
					// not renumbered.
					return $"Choice {SortOrder}";
				}
				return $"Step {SortOrder}";
			}
		}
		#endregion
	}
}
