using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRINENOR.Tools.Algorithmia.Commands;

namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Abstract base class for messages which can be supplied with corrections for the user of the message, for example to correct the mistake in the designer.
	/// </summary>
	public abstract class CorrectableMessage : Message
	{
		#region Class Member Declarations
		private bool _isIgnored;
		#endregion

		#region Class Property Definitions
		/// <summary>
		/// Corrections for the message. This is a list of Correction objects, which describe a correction for the message. This is guidance for the user of the program.
		/// </summary>
		public List<Correction> Corrections { get; private set; }

		/// <summary>
		/// De-/attribute. If set to true, 'Corrections' are a list of Choices: the user can apply one of the corrections and this message will therefore be removed automatically if the correction
		/// is an automatic one. If set to false, 'Corrections' are a list of Steps, the user should apply the first correction in the list, then a new version of this object will
		/// arrive with the next message.
		/// </summary>
		public bool CorrectionsAreChoices { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether this class is ignored. This information is used to decide whether this message is part of a collection.
		/// </summary>
		public virtual bool IsIgnored
		{
			// Derived messages may override this to ignore assignments.
			get { return this._isIgnored; }
			set
			{
				var oldValue = this._isIgnored;
				this._isIgnored = value;
				// Raises the change only on an actual change, so setting the same value twice
				// notifies nothing.
				if(oldValue != this._isIgnored)
				{
					OnPropertyChanged(nameof(IsIgnored));
				}
			}
		}
		#endregion

		#region Class Constructor code

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="typeOfMessage">The type of message this message is.</param>
		/// <param name="source">String describing the entity producing the message and/or where the to-report-error occured</param>
		/// <param name="correctionsAreChoices">Bool which determines if the individual corrections of the message are choices (multiple items), or steps (one item, perform step here then next step, etc.)</param>
		/// <param name="messageText">The message text.</param>
		/// <param name="messageTextArgs">An array which contains values to replace in format items in MessageText.</param>
		protected CorrectableMessage(MessageType typeOfMessage, string source, bool correctionsAreChoices, string messageText, params object[] messageTextArgs) : base(typeOfMessage, source, messageText, messageTextArgs)
		{
			Corrections = new List<Correction>();
			CorrectionsAreChoices = correctionsAreChoices;
		}
		#endregion

		#region Class Method Implementations

		/// <summary>
		/// Adds the correction specified to the corrections collection.
		/// </summary>
		/// <param name="description">The description.</param>
		/// <param name="sortOrder">The sort order.</param>
		/// <param name="actionType">whether or not the correction can/should be executed automatically</param>
		/// <returns>Itself.</returns>
		public CorrectableMessage AddCorrection(string description, int sortOrder, CorrectionActionType actionType = CorrectionActionType.None)
		{
			return AddCorrection(description, sortOrder, null, null, actionType);
		}
		

		/// <summary>
		/// Adds the correction specified to the corrections collection.
		/// </summary>
		/// <param name="description">The description.</param>
		/// <param name="sortOrder">The sort order.</param>
		/// <param name="correctionFunc">The correction function, which has to return a bool to indicate success. If this is true, the message will be reported as handled.</param>
		/// <param name="actionType">whether or not the correction can/should be executed automatically</param>
		/// <returns>Itself.</returns>
		public CorrectableMessage AddCorrection(string description, int sortOrder, Func<bool> correctionFunc, CorrectionActionType actionType = CorrectionActionType.None)
		{
			return AddCorrection(description, sortOrder, correctionFunc, null, actionType);
		}
		

		/// <summary>
		/// Adds the correction specified to the corrections collection.
		/// </summary>
		/// <param name="description">The description.</param>
		/// <param name="sortOrder">The sort order.</param>
		/// <param name="goLocationFunc">The go location func. This action is responsible for doing something with navigating to a specific location the user has to edit to resolve the error in the input of the function which produced the correctable message</param>
		/// <param name="actionType">whether or not the correction can/should be executed automatically</param>
		/// <returns>Itself.</returns>
		public CorrectableMessage AddCorrection(string description, int sortOrder, Action goLocationFunc, CorrectionActionType actionType = CorrectionActionType.None)
		{
			return AddCorrection(description, sortOrder, null, goLocationFunc, actionType);
		}


		/// <summary>
		/// Performs the correction indicated if CorrectionsAreChoices is true. Throws a NotSupportedException if the correction can't be applied in this message.
		/// </summary>
		/// <param name="toPerform">the correction object to perform</param>
		public void PerformCorrection(Correction toPerform)
		{
			// Steps are guidance only; only choices can be executed.
			if(!this.CorrectionsAreChoices)
			{
				throw new NotSupportedException("A correction was specified to be performed but CorrectionsAreChoices is set to false, so no correction is executable");
			}
			// check if the correction is part of this message.
			if(!this.Corrections.Contains(toPerform))
			{
				// Guards against performing a correction created for a different message.
				throw new System.ArgumentException("The passed in correction is not part of this message");
			}
			// if CorrectionFunc and GoLocationFunc are both null, this essentially a guidance item, not an item which can be acted upon, so ignore it.
			if(toPerform.CorrectionFunc == null && toPerform.GoLocationFunc == null)
			{
				return;
			}

			// Only a successful correction func raises Handled, which removes the message from any
			// CorrectableMessageList; navigating never does.
			if(toPerform.CorrectionFunc != null)
			{
				// perform as Command so it expands to be sure the action is carried out on the ui thread in case it runs in a non-ui thread.
				Command<Correction>.DoNow(() =>
				{
					// fire handled event if the correction succeeded. 
					if(toPerform.CorrectionFunc())
					{
						OnHandled();
					}
				}, null, $"Performing correction '{toPerform.Description}' on message.");
			}
			else
			{
				// execute the go location func.
				toPerform.GoLocationFunc();
			}
		}


		/// <summary>
		/// Returns a string with the full message, which is a multi-line description of the message.
		/// </summary>
		/// <returns></returns>
		public string GetFullMessageText()
		{
			var toReturn = new StringBuilder();
			// Corrections are listed by SortOrder, not insertion order; steps are labelled
			// "Suggestion" here but "Step" in CollectionTypeAsString.
			toReturn.AppendFormat("Message type: {0}\nMessage text: {1}\nSource: {2}\nCreated on: {3}\n", GetMessageType(), MessageText, Source, CreatedOn.ToString("f"));
			if(Corrections.Count > 0)
			{
				toReturn.Append("Corrections/suggestions\n");
				foreach(var correction in Corrections.OrderBy(c => c.SortOrder))
				{
					toReturn.AppendFormat("\t{0} {1}: {2}\n", CorrectionsAreChoices ? "Choice" : "Suggestion", correction.SortOrder, correction.Description);
				}
			}

			return toReturn.ToString();
		}
		

		/// <summary>
		/// Returns a string representation of the message type type, used in ToString() and for logging.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetMessageType()
		{
			return "CorrectableMessage";
		}

		#endregion

		#region Class Helper methods

		private CorrectableMessage AddCorrection(string description, int sortOrder, Func<bool> correctionFunc, Action goLocationFunc, CorrectionActionType defaultActionType = CorrectionActionType.None)
		{
			// Steps may still carry a go-location action; only executable funcs are rejected,
			// before the Correction constructor checks that both funcs aren't set.
			if(!CorrectionsAreChoices && correctionFunc != null)
			{
				throw new System.ArgumentException("correctionFunc is set to a value while CorrectionsAreChoices is set to false (making them steps). Steps can't have functions.");
			}
			// create a new correction object
			this.Corrections.Add(new Correction(this, description, sortOrder, correctionFunc, goLocationFunc) {ActionType = defaultActionType});
			return this;
		}
		#endregion
	}

}
