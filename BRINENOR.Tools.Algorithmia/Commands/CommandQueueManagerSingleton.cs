namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Singleton access to the command queue manager.
	/// </summary>
	public static class CommandQueueManagerSingleton
	{
		private static readonly CommandQueueManager _instance = new CommandQueueManager();

		/// <summary>
		/// Gets the single command queue manager instance.
		/// </summary>
		public static CommandQueueManager GetInstance()
		{
			return _instance;
		}
	}
}
