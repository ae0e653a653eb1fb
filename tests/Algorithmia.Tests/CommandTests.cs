using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using Xunit;

namespace Algorithmia.Tests
{
	/// <summary>
	/// Undo and redo through the command queue. Each test works on its own command queue stack.
	/// </summary>
	[Collection("CommandQueue")]
	public class CommandTests
	{
		private readonly CommandQueueManager _manager;
		private readonly Guid _stackId;

		/// <summary>
		/// xUnit builds a new instance per test, so each test activates a fresh stack on the shared
		/// singleton. The collection keeps tests that share the manager from running in parallel.
		/// </summary>
		public CommandTests()
		{
			_manager = CommandQueueManagerSingleton.GetInstance();
			_stackId = Guid.NewGuid();
			_manager.ActivateCommandQueueStack(_stackId);
			// This is a static switch. The test that turns it off sets it back in a finally block,
			// so later tests still see it on.
			CommandQueueManager.ThrowExceptionOnDoDuringUndo = true;
		}


		[Fact]
		public void CommandifiedListAddAndRemoveAreUndoneAndRedone()
		{
			var list = new CommandifiedList<string>();
			var changes = new List<ListChangedType>();
			var removed = new List<string>();
			list.ListChanged += (s, e) => changes.Add(e.ListChangedType);
			list.ElementRemoved += (s, e) => removed.Add(e.InvolvedElement);
			list.Add("a");
			list.Add("b");
			list.Remove("a");
			Assert.Equal(new[] { "b" }, list);
			Assert.Equal(new[] { "a" }, removed);

			// Undo runs in reverse order: first the removal of a, then the two additions.
			_manager.UndoLastCommand();
			Assert.Equal(new[] { "a", "b" }, list);
			_manager.UndoLastCommand();
			_manager.UndoLastCommand();
			Assert.Empty(list);
			Assert.False(_manager.CanUndo(_stackId));

			_manager.RedoLastCommand();
			_manager.RedoLastCommand();
			Assert.Equal(new[] { "a", "b" }, list);
			// One command, the removal of a, is still there to redo.
			Assert.True(_manager.CanDo(_stackId));
			Assert.Equal(ListChangedType.ItemAdded, changes.Last());

			// a new change drops what could be redone
			list.Clear();
			Assert.False(_manager.CanDo(_stackId));
			// The Clear is now the last command, so one undo restores both elements.
			_manager.UndoLastCommand();
			Assert.Equal(new[] { "a", "b" }, list);
		}


		[Fact]
		public void CommandifiedListMoveIsUndone()
		{
			var list = new CommandifiedList<string>();
			// The additions are not recorded, so the move is the only command to undo.
			_manager.BeginNonUndoablePeriod();
			list.Add("a");
			list.Add("b");
			list.Add("c");
			_manager.EndNonUndoablePeriod();
			ListChangedEventArgs moved = null;
			list.ListChanged += (s, e) => moved = e;
			list.MoveElement(0, 2);
			Assert.Equal(new[] { "b", "c", "a" }, list);
			Assert.Equal(ListChangedType.ItemMoved, moved.ListChangedType);
			// MoveElement(0, 2) takes a from index 0 to index 2.
			Assert.Equal(2, moved.NewIndex);
			_manager.UndoLastCommand();
			Assert.Equal(new[] { "a", "b", "c" }, list);
		}


		[Fact]
		public void CommandifiedListHooksRunOnUndoToo()
		{
			var list = new HookedList();
			list.Add(1);
			list.Add(2);
			list.Clear();
			Assert.Equal(new[] { "+1", "+2", "clear" }, list.Log);
			// Undoing Clear re-adds the items through the same hooks, so the log gets +1 and +2
			// again. Undoing the second Add then logs -2.
			_manager.UndoLastCommand();
			Assert.Equal(new[] { 1, 2 }, list);
			Assert.Equal(new[] { "+1", "+2", "clear", "+1", "+2" }, list.Log);
			_manager.UndoLastCommand();
			Assert.Equal("-2", list.Log.Last());
		}


		[Fact]
		public void CommandifiedMemberValueIsUndoneAndRedoneWithChangeEvents()
		{
			// The arguments are the member name, the value reported as TypeOfChange, and the
			// starting value.
			var member = new CommandifiedMember<string, int>("Name", 7, "old");
			var events = new List<MemberChangedEventArgs<int, string>>();
			member.ValueChanged += (s, e) => events.Add(e);
			member.MemberValue = "new";
			member.MemberValue = "new";		// same value: no command, no event
			Assert.Single(events);
			Assert.Equal(7, events[0].TypeOfChange);
			Assert.Equal("old", events[0].OriginalValue);
			Assert.Equal("new", events[0].NewValue);

			_manager.UndoLastCommand();
			Assert.Equal("old", member.MemberValue);
			Assert.Equal("old", events.Last().NewValue);
			_manager.RedoLastCommand();
			Assert.Equal("new", member.MemberValue);
			// There are three events: the set, the undo and the redo.
			Assert.Equal(3, events.Count);
		}


		[Fact]
		public void NonUndoablePeriodLeavesNothingToUndo()
		{
			var list = new CommandifiedList<int>();
			var member = new CommandifiedMember<int, int>("Value", 0, 0);
			_manager.BeginNonUndoablePeriod();
			try
			{
				list.Add(1);
				member.MemberValue = 5;
			}
			finally
			{
				_manager.EndNonUndoablePeriod();
			}
			Assert.Equal(new[] { 1 }, list);
			Assert.Equal(5, member.MemberValue);
			Assert.False(_manager.CanUndo(_stackId));
		}


		[Fact]
		public void UndoablePeriodIsUndoneAndRedoneAsOne()
		{
			var list = new CommandifiedList<int>();
			int raised = 0;
			// This counts only actions on this test's stack, since the manager is shared.
			_manager.CommandQueueActionPerformed += (s, e) => raised += (e.ActiveCommandStackId == _stackId) ? 1 : 0;
			_manager.PerformUndoablePeriod(new UndoablePeriodCommand("add three"), () =>
				{
					list.Add(1);
					list.Add(2);
					list.Add(3);
				});
			// The period raises one queue action, not one per Add.
			Assert.Equal(1, raised);
			Assert.Equal("add three", _manager.GetActiveCommandQueueStack().First().ActiveCommand.Description);

			_manager.UndoLastCommand();
			Assert.Empty(list);
			Assert.False(_manager.CanUndo(_stackId));
			_manager.RedoLastCommand();
			Assert.Equal(new[] { 1, 2, 3 }, list);
		}


		[Fact]
		public void CommandUndoRestoresSavedStateAndUndoesTheCommandsItRan()
		{
			string name = "first";
			var list = new CommandifiedList<string>();
			var command = new Command<string>(() =>
				{
					name = "second";
					list.Add(name);
				}, () => name, s => name = s, "rename");
			_manager.EnqueueAndRunCommand(command);
			// The Add run inside the command is recorded in the command's own queue, not on the
			// stack.
			Assert.Single(command.OwnCommandQueue);

			_manager.UndoLastCommand();
			// Undo restores the value the getter saved before the run, and it undoes the nested
			// Add.
			Assert.Equal("first", name);
			Assert.Empty(list);
			_manager.RedoLastCommand();
			Assert.Equal("second", name);
			Assert.Equal(new[] { "second" }, list);
		}


		[Fact]
		public void FailingCommandRunsItsAfterActionAndIsNotQueued()
		{
			var actions = new List<string>();
			var command = new Command<string>(() => throw new InvalidOperationException("refused"), () => { }, "fails")
						  {
							  BeforeDoAction = () => actions.Add("before"), AfterDoAction = () => actions.Add("after")
						  };

			Assert.Throws<InvalidOperationException>(() => _manager.EnqueueAndRunCommand(command));

			// the after action ends what the before action began (e.g. a batch update of the ui).
			Assert.Equal(new[] { "before", "after" }, actions);
			Assert.False(_manager.CanUndo(_stackId));
		}


		[Fact]
		public void RedoReplaysTheRecordedCommandsSoLaterCommandsStillFit()
		{
			var list = new CommandifiedList<object>();
			Command<object>.DoNow(() => list.Add(new object()));
			object added = list.Single();
			list.Remove(added);
			_manager.UndoLastCommand();
			_manager.UndoLastCommand();
			Assert.Empty(list);

			// Redo replays the recorded Add, so the list gets the same instance, not a new object.
			_manager.RedoLastCommand();
			Assert.Same(added, list.Single());
			// the redone removal refers to the instance the first run added.
			_manager.RedoLastCommand();
			Assert.Empty(list);
		}


		[Fact]
		public void CommandRunDuringUndoThrowsOrIsIgnored()
		{
			var list = new CommandifiedList<int>();
			Command<int>.DoNow(() => { }, () => list.Add(1), "adds on undo");
			// The undo action adds to the list, which runs a command during undo. With the switch
			// on, this throws.
			Assert.Throws<InvalidOperationException>(() => _manager.UndoLastCommand());

			// switched off, the command is ignored: the undo restores the recorded state only.
			CommandQueueManager.ThrowExceptionOnDoDuringUndo = false;
			try
			{
				bool undoActionRan = false;
				Command<int>.DoNow(() => { }, () => { list.Add(2); undoActionRan = true; }, "adds on undo");
				_manager.UndoLastCommand();
				Assert.True(undoActionRan);
				Assert.Empty(list);
			}
			finally
			{
				CommandQueueManager.ThrowExceptionOnDoDuringUndo = true;
			}
		}


		private class HookedList : CommandifiedList<int>
		{
			public List<string> Log { get; } = new List<string>();

			protected override void OnAddingItem(int item)
			{
				this.Log.Add("+" + item);
			}

			protected override void OnRemovingItem(int item)
			{
				this.Log.Add("-" + item);
			}

			protected override void OnClearing()
			{
				this.Log.Add("clear");
			}
		}
	}
}
