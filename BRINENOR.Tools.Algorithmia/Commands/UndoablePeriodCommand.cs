namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Command which groups all commands run between the begin and the end of an undoable period, so they're undone and redone as one.
	/// </summary>
	public class UndoablePeriodCommand : CommandBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UndoablePeriodCommand"/> class.
		/// </summary>
		/// <param name="description">The description.</param>
		public UndoablePeriodCommand(string description)
			: base(description)
		{
		}


		/// <summary>
		/// Nothing to do: the commands recorded during the period are redone by the base class.
		/// </summary>
		protected override void PerformDo()
		{
		}


		/// <summary>
		/// Nothing to do: the recorded commands are undone by the base class.
		/// </summary>
		protected override void PerformUndo()
		{
		}
	}
}
