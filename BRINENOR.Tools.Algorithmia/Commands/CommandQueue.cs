using System.Collections;
using System.Collections.Generic;

namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Queue of commands with a pointer to the last command done. Commands before and at the pointer can be undone, commands after it can
	/// be redone. Enqueueing a command drops the commands after the pointer.
	/// </summary>
	public class CommandQueue : IEnumerable<CommandBase>
	{
		#region Class Member Declarations
		private readonly List<CommandBase> _commands;
		private readonly object _semaphore;
		private int _activeCommandIndex;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandQueue"/> class.
		/// </summary>
		public CommandQueue()
		{
			_commands = new List<CommandBase>();
			_semaphore = new object();
			_activeCommandIndex = -1;
		}


		/// <summary>
		/// Adds the command to the queue after the active command, dropping the commands which could be redone, and makes it the active command.
		/// </summary>
		/// <param name="toEnqueue">The command to enqueue.</param>
		internal void Enqueue(CommandBase toEnqueue)
		{
			lock(_semaphore)
			{
				if(_activeCommandIndex < _commands.Count - 1)
				{
					_commands.RemoveRange(_activeCommandIndex + 1, _commands.Count - _activeCommandIndex - 1);
				}
				_commands.Add(toEnqueue);
				_activeCommandIndex = _commands.Count - 1;
			}
		}


		/// <summary>
		/// Removes the command specified if it's the last command in the queue, e.g. because it failed.
		/// </summary>
		/// <param name="toRemove">The command to remove.</param>
		internal void RemoveLast(CommandBase toRemove)
		{
			lock(_semaphore)
			{
				if((_commands.Count > 0) && (_commands[_commands.Count - 1] == toRemove))
				{
					_commands.RemoveAt(_commands.Count - 1);
					if(_activeCommandIndex >= _commands.Count)
					{
						_activeCommandIndex = _commands.Count - 1;
					}
				}
			}
		}


		/// <summary>
		/// Undoes the active command and moves the pointer one back.
		/// </summary>
		/// <returns>true if a command was undone, false otherwise</returns>
		internal bool UndoLast()
		{
			CommandBase toUndo;
			lock(_semaphore)
			{
				if(!this.CanUndo)
				{
					return false;
				}
				toUndo = _commands[_activeCommandIndex];
			}
			toUndo.Undo();
			lock(_semaphore)
			{
				_activeCommandIndex--;
			}
			return true;
		}


		/// <summary>
		/// Redoes the command after the active command and makes it the active command.
		/// </summary>
		/// <returns>true if a command was redone, false otherwise</returns>
		internal bool RedoNext()
		{
			CommandBase toRedo;
			lock(_semaphore)
			{
				if(!this.CanDo)
				{
					return false;
				}
				_activeCommandIndex++;
				toRedo = _commands[_activeCommandIndex];
			}
			toRedo.Do();
			return true;
		}


		/// <summary>
		/// Undoes all commands which can be undone, last one first.
		/// </summary>
		internal void UndoAll()
		{
			while(this.UndoLast())
			{
			}
		}


		/// <summary>
		/// Redoes all commands which can be redone, in their order.
		/// </summary>
		internal void RedoAll()
		{
			while(this.RedoNext())
			{
			}
		}


		/// <summary>
		/// Removes all commands from the queue.
		/// </summary>
		internal void Clear()
		{
			lock(_semaphore)
			{
				_commands.Clear();
				_activeCommandIndex = -1;
			}
		}


		/// <summary>
		/// Returns an enumerator that iterates through the commands in this queue.
		/// </summary>
		public IEnumerator<CommandBase> GetEnumerator()
		{
			lock(_semaphore)
			{
				return new List<CommandBase>(_commands).GetEnumerator();
			}
		}


		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the command last done, or null if no command is done.
		/// </summary>
		public CommandBase ActiveCommand
		{
			get { return _activeCommandIndex < 0 ? null : _commands[_activeCommandIndex]; }
		}

		/// <summary>
		/// Gets the number of commands in this queue.
		/// </summary>
		public int Count
		{
			get { return _commands.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether there's a command to undo.
		/// </summary>
		internal bool CanUndo
		{
			get { return _activeCommandIndex >= 0; }
		}

		/// <summary>
		/// Gets a value indicating whether there's a command to redo.
		/// </summary>
		internal bool CanDo
		{
			get { return _activeCommandIndex < _commands.Count - 1; }
		}
		#endregion
	}
}
