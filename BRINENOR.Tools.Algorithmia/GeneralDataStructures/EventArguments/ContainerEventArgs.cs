using System;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments
{
	/// <summary>
	/// Event arguments which simply carry a value.
	/// </summary>
	/// <typeparam name="T">The type of the value carried.</typeparam>
	public class ContainerEventArgs<T> : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerEventArgs{T}"/> class.
		/// </summary>
		/// <param name="value">The value to carry.</param>
		public ContainerEventArgs(T value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Gets the value carried by these event arguments.
		/// </summary>
		public T Value { get; private set; }
	}
}
