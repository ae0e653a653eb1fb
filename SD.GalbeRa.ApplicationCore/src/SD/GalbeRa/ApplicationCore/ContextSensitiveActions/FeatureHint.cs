using System;
using System.Drawing;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.ContextSensitiveActions
{
	/// <summary>
	/// Class which represents a feature Hint
	/// </summary>
	public class FeatureHint
	{
		private string _description;
		private Func<Project, bool> _validatorFunc;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">Name of the feature hint</param>
		/// <param name="description">Description of the feature hint</param>
		/// <param name="toExecute">Method to execute</param>
		public FeatureHint(string name, string description, Action toExecute)
			: this(name, description, toExecute, string.Empty, ScenarioAspectType.Undefined, null)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">Name of the feature hint</param>
		/// <param name="description">Description of the feature hint, raw</param>
		/// <param name="toExecute">Method to execute</param>
		/// <param name="moreInformationURL">Link being shown when clicked in the action list</param>
		/// <param name="applicableScenarios">Defines which scenario's are applicable for this hint</param>
		public FeatureHint(string name, string description, Action toExecute, string moreInformationURL, ScenarioAspectType applicableScenarios)
			: this(name, description, toExecute, moreInformationURL, applicableScenarios, null)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">Name of the feature hint</param>
		/// <param name="description">Description of the feature hint, raw</param>
		/// <param name="toExecute">Method to execute</param>
		/// <param name="moreInformationURL">Link being shown when clicked in the action list</param>
		/// <param name="applicableScenarios">Defines which scenario's are applicable for this hint</param>
		/// <param name="validatorFunc">Validator function to evaluate if the featurehint is applicable.</param>
		public FeatureHint(string name, string description, Action toExecute, string moreInformationURL, ScenarioAspectType applicableScenarios, Func<Project, bool> validatorFunc)
		{
			ArgumentVerifier.CantBeNull(toExecute, "toExecute");
			// Name and description must be non-empty; the URL may be null and is stored as an
			// empty string.
			ArgumentVerifier.ShouldBeTrue(s => !string.IsNullOrEmpty(s), name, "Name can't be empty");
			ArgumentVerifier.ShouldBeTrue(s => !string.IsNullOrEmpty(s), description, "Description can't be empty");
			this.Name = name;
			_description = description;
			this.ToExecute = toExecute;
			this.MoreInformationURL = moreInformationURL ?? string.Empty;
			this.ApplicableScenarios = applicableScenarios;
			_validatorFunc = validatorFunc;
		}


		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="obj"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="obj">An object to compare with this object.</param>
		public override bool Equals(object obj)
		{
			var otherInstance = obj as FeatureHint;
			if(otherInstance == null)
			{
				return false;
			}
			// Equality ignores case, while GetHashCode below is case-sensitive; this pairing is
			// left as it stands.
			return string.Compare(Name, otherInstance.Name, StringComparison.OrdinalIgnoreCase) == 0 &&
					string.Compare(this.Description, otherInstance.Description, StringComparison.OrdinalIgnoreCase) == 0;
		}


		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return (Name ?? string.Empty).GetHashCode() ^ (this.Description ?? string.Empty).GetHashCode();
		}


		/// <summary>
		/// Checks if this feature hint is valid for a specific source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns>
		/// true if the Hint isn't dependent on the source or is valid and the validator says so, otherwise false.
		/// </returns>
		public bool IsValid(Project source)
		{
			// No validator or no project means the hint always applies.
			if(_validatorFunc == null || source == null)
			{
				return true;
			}
			return _validatorFunc(source);
		}


		/// <summary>
		/// Formulates the description.
		/// </summary>
		/// <returns></returns>
		private string FormulateDescription()
		{
			// Example: DatabaseFirst alone with description "Foo" gives "(DatabaseFirst) Foo".
			if(this.ApplicableScenarios == ScenarioAspectType.Undefined)
			{
				return _description;
			}
			var scenarios = new List<string>();
			if(this.ApplicableScenarios.HasFlag(ScenarioAspectType.DatabaseFirst))
			{
				scenarios.Add(ScenarioAspectType.DatabaseFirst.ToString());
			}
			if(this.ApplicableScenarios.HasFlag(ScenarioAspectType.ModelFirst))
			{
				scenarios.Add(ScenarioAspectType.ModelFirst.ToString());
			}
			// Flags other than these two leave the list empty, so the raw description is returned.
			if(scenarios.Count > 0)
			{
				return string.Format("({0}) {1}", string.Join(", ", scenarios.ToArray()), _description);
			}
			return _description;
		}

		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }

		
		/// <summary>
		/// Gets the description.
		/// </summary>
		public string Description
		{
			get { return this.FormulateDescription(); }
		}

		
		/// <summary>
		/// Gets the raw description.
		/// </summary>
		public string RawDescription
		{
			get { return _description; }
		}

		
		/// <summary>
		/// Gets or sets to execute.
		/// </summary>
		public Action ToExecute{ get; set; }

		
		/// <summary>
		/// Gets or sets the more information URL.
		/// </summary>
		public string MoreInformationURL { get; set; }

		/// <summary>
		/// Gets or sets the applicable scenarios subject to this hint.
		/// </summary>
		public ScenarioAspectType ApplicableScenarios { get; set; }

		
		/// <summary>
		/// Gets the more information text.
		/// </summary>
		public string MoreInformationText
		{
			get { return !string.IsNullOrEmpty(this.MoreInformationURL) ? "View" : string.Empty; }
		}

		
		/// <summary>
		/// Gets or sets the icon to use for the hint, null for none.
		/// </summary>
		public Bitmap IconToUse { get; set; }
		#endregion
	}
}
