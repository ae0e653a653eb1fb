namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Threading;
	using System.Xml;
	using BRINENOR.Tools.Algorithmia.Commands;
	using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;
	using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
	using BRINENOR.Tools.BCLExtensions.SystemRelated;
	using Core;
	using Core.GeneralDataStructures;
	using Core.Xml;

	/// <summary>
	/// Message manager. Works in tight concert with the application core model to report messages dispatched from a process.
	/// </summary>
	public class MessageManager
	{
		#region Class Member Declarations
		/// <summary>
		/// Raised after UpdateIgnoredWarningIDs has changed the set and refreshed the IsIgnored
		/// flags, so handlers see the new state.
		/// </summary>
		public event System.EventHandler IgnoredWarningIDsChanged;
		/// <summary>
		/// Occurs when a normal message has been dispatched
		/// </summary>
		public event System.EventHandler<ContainerEventArgs<NormalMessage>> NormalMessageDispatched;
		/// <summary>
		/// Occurs when a go location for a message has been requested.
		/// </summary>
		public event System.EventHandler<ContainerEventArgs<SourceLocationData>> GoLocationRequested;
		/// <summary>
		/// Occurs when a correctable message has been dispatched
		/// </summary>
		public event System.EventHandler<ContainerEventArgs<CorrectableMessage>> CorrectableMessageDispatched;
		/// <summary>
		/// Event raised when the correctable message list is changed
		/// </summary>
		public event System.EventHandler<System.ComponentModel.ListChangedEventArgs> CorrectableMessageListChanged;

		/// <summary>
		/// Its ListChanged event is forwarded as CorrectableMessageListChanged; changes to it are
		/// made under _semaphore.
		/// </summary>
		private CorrectableMessageList _correctableMessages;
		/// <summary>
		/// Normal messages dispatched while no handler was attached to NormalMessageDispatched;
		/// flushed in order on the next dispatch that finds a handler.
		/// </summary>
		private List<NormalMessage> _nonDispatchedNormalMessages;
		/// <summary>
		/// Warning IDs the user chose to ignore; written with the project and read back by
		/// DeserializeIgnoredWarnings.
		/// </summary>
		private HashSet<string> _ignoredWarningIDs;
		/// <summary>
		/// Captured at construction so queued actions run on the thread that created this instance;
		/// when null they run on the caller's thread.
		/// </summary>
		private SynchronizationContext _syncContext;
		/// <summary>
		/// Lock object guarding _activeTags and _correctableMessages across threads.
		/// </summary>
		private object _semaphore;
		private HashSet<string> _activeTags;
		/// <summary>
		/// While true, DispatchNormalMessage appends to _largeLogSessionBuffer and dispatches
		/// nothing.
		/// </summary>
		private bool _inLargeLogSession;
		private StringBuilder _largeLogSessionBuffer;
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the list of currently available (not-yet-corrected) correctable messages.
		/// </summary>
		public IList<CorrectableMessage> CorrectableMessages
		{
			get { return _correctableMessages; }
		}


		/// <summary>
		/// Gets or sets the context.
		/// </summary>
		public SynchronizationContext Context
		{
			get { return _syncContext; }
			set { _syncContext = value; }
		}
		#endregion
	

		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MessageManager"/> class.
		/// </summary>
		public MessageManager()
		{
			_correctableMessages = new CorrectableMessageList();
			_nonDispatchedNormalMessages = new List<NormalMessage>();
			_ignoredWarningIDs = new HashSet<string>();
			// Captured here, so construct this on the UI thread; on a thread without a context
			// this is null and dispatching becomes synchronous.
			_syncContext = SynchronizationContext.Current;
			_semaphore = new object();
			_activeTags = new HashSet<string>();
			_correctableMessages.ListChanged += new System.ComponentModel.ListChangedEventHandler(_correctableMessages_ListChanged);
			_largeLogSessionBuffer = new StringBuilder(1024);
		}
		#endregion

		#region Class Public Methods
		/// <summary>
		/// All messages currently dispatched will be tagged with the specified tag string. Stop this by calling StopTaggingMessagesWithTag
		/// </summary>
		/// <param name="tag">The tag.</param>
		public void StartTaggingMessagesWithTag(string tag)
		{
			// Null or empty tags are ignored, so they never end up on messages.
			if(string.IsNullOrEmpty(tag))
			{
				return;
			}
			lock(_semaphore)
			{
				_activeTags.Add(tag);
			}
		}
		
		
		/// <summary>
		/// Stops any message dispatching with the specified tag string
		/// </summary>
		/// <param name="tag">The tag.</param>
		public void StopTaggingMessagesWithTag(string tag)
		{
			lock(_semaphore)
			{
				// Removing a tag that isn't active does nothing.
				_activeTags.Remove(tag);
			}
		}
		
		
		/// <summary>
		/// Raises the go location event, causing the UI to navigate to the passed in location
		/// </summary>
		/// <param name="locationData">The location data.</param>
		public void RaiseGoLocationRequested(SourceLocationData locationData)
		{
			ArgumentVerifier.CantBeNull(locationData, "locationData");

			GoLocationRequested.RaiseEvent(this, new ContainerEventArgs<SourceLocationData>(locationData));
		}
		
		
		/// <summary>
		/// Dispatches the given message. The message is dispatched in the context this messagemanager is working in.
		/// </summary>
		/// <param name="message">The message.</param>
		public void DispatchMessage(CorrectableMessage message)
		{
			// Tagged on the calling thread, before posting, so the tags active at dispatch time
			// apply even if they are stopped before the action runs.
			TagMessage(message);

			Action toPerform = () =>
			                   {
									// Checked inside the posted action, so with a sync context a
									// null message fails on the UI thread, not in the caller.
									ArgumentVerifier.CantBeNull(message, "message");
			
									// The list add is kept out of the undo queue so dispatched
									// messages can't be undone.
									CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
									WarningMessage warning = message as WarningMessage;
									if(warning!=null)
									{
										// Set before adding so the list shows the ignored state
										// straight away.
										warning.IsIgnored = _ignoredWarningIDs.Contains(warning.ID);
									}
									lock(_semaphore)
									{
										this.CorrectableMessages.Add(message);
									}
									CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();

									// raise event
									CorrectableMessageDispatched.RaiseEvent(this, new ContainerEventArgs<CorrectableMessage>(message));
			                   };
			PerformActionOnProperContext(toPerform);
		}
	

		/// <summary>
		/// Dispatches the normal message.
		/// </summary>
		/// <param name="message">The message.</param>
		public void DispatchMessage(NormalMessage message)
		{
			TagMessage(message);
			Action toPerform = () =>
			                   {
									ArgumentVerifier.CantBeNull(message, "message");
			
									// fire event. This is done in a non-undoable context.
									CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
									// Checked on the UI thread; messages sent before any handler
									// attaches are buffered so they aren't lost.
									if(NormalMessageDispatched == null)
									{
										// store them so they can be dispatched when the event is first attached. Otherwise
										// they're not visible because the messagehandler is not attached to the event yet.
										_nonDispatchedNormalMessages.Add(message);
									}
									else
									{
										// first dispatch the messages which can't be dispatched before
										if(_nonDispatchedNormalMessages.Any())
										{
											// Buffered messages go out first to keep the original
											// order.
											foreach(NormalMessage m in _nonDispatchedNormalMessages)
											{
												NormalMessageDispatched.RaiseEvent(this, new ContainerEventArgs<NormalMessage>(m));
											}
											_nonDispatchedNormalMessages.Clear();
										}
										NormalMessageDispatched.RaiseEvent(this, new ContainerEventArgs<NormalMessage>(message));
									}
									CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			                   };
			PerformActionOnProperContext(toPerform);
		}

		
		/// <summary>
		/// Dispatches the message to the NormalMessageDispatched event, which allows message handling classes to display this message for the user.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="messageText">The message text.</param>
		/// <param name="messageTextArgs">The message text args.</param>
		public NormalMessage DispatchNormalMessage(string source, string messageText, params object[] messageTextArgs)
		{
			return DispatchNormalMessage(source, messageText, false, false, messageTextArgs);
		}
		
		
		/// <summary>
		/// Dispatches the message to the NormalMessageDispatched event, which allows message handling classes to display this message for the user.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="messageText">The message text.</param>
		/// <param name="containsErrorInformation">if set to <c>true</c> [contains error information].</param>
		/// <param name="isVerboseInformation">if set to <c>true</c> [is verbose information].</param>
		/// <param name="messageTextArgs">The message text args.</param>
		public NormalMessage DispatchNormalMessage(string source, string messageText, bool containsErrorInformation, bool isVerboseInformation, params object[] messageTextArgs)
		{
			// Formatted immediately, so the arguments are captured at call time; null is returned
			// because no message object is made.
			if(_inLargeLogSession)
			{
				string newMessage = string.Format(messageText, messageTextArgs);
				// Each entry becomes one line, e.g. source "Gen" and text "done" give "Gen:: done"
				// plus a newline.
				_largeLogSessionBuffer.AppendFormat("{0}:: {1}{2}", source, newMessage, System.Environment.NewLine);
				return null;
			}
			
			NormalMessage messageToDispatch = 
					new NormalMessage(source, messageText, messageTextArgs)
										{
											IsVerboseInformation = isVerboseInformation, 
											ContainsErrorInformation=containsErrorInformation
										};
			DispatchMessage(messageToDispatch);
			return messageToDispatch;
		}
		
		
		/// <summary>
		/// Clears the correctable messages
		/// </summary>
		public void ClearCorrectableMessages()
		{
			ClearCorrectableMessages(null);
		}
		
		
		/// <summary>
		/// Clears the correctable messages in a tag specific manner. Any message in the list with at least 1 of the tags specified will be removed.
		/// </summary>
		/// <param name="tags">The tags to operate on. If not specified or empty, all correction messages will be removed.</param>
		public void ClearCorrectableMessages(params string[] tags)
		{
			Action toPerform = () =>
			                   {
			                   		CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
									lock(_semaphore)
									{
										// Null or an empty array means clear everything.
										if((tags != null) && (tags.Length > 0))
										{
											// use a copy to remove which contains the messages for the tags we want to remove
											foreach(CorrectableMessage toRemove in
														(from m in _correctableMessages where m.HasTags(tags) select m).ToList())
											{
												this.CorrectableMessages.Remove(toRemove);
											}
										}
										else
										{
											// remove all
											this.CorrectableMessages.Clear();
										}
									}
									CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			                   };
			PerformActionOnProperContext(toPerform);
		}
		

		/// <summary>
		/// Dispatches the log nodes as normal messages.
		/// </summary>
		/// <param name="rootNode">The root node.</param>
		/// <param name="source">The source.</param>
		/// <param name="description">The description.</param>
		/// <param name="dispatchAsOneMessage">if set to <c>true</c> [dispatch as one message].</param>
		public void DispatchLogNodesAsNormalMessages(LogNode rootNode, string source, string description, bool dispatchAsOneMessage=false)
		{
			// With dispatchAsOneMessage the start line, every node and the end line are gathered
			// into a single message.
			if(dispatchAsOneMessage)
			{
				BeginLargeLogSession();
			}
			
			DispatchNormalMessage(source, "Start of log of {0}", description);
			DispatchLogNodeAsNormalMessage(rootNode, source, 0);
			DispatchNormalMessage(source, "End of log of {0}", description);
			
			if(dispatchAsOneMessage)
			{
				EndLargeLogSession();
			}
		}

		
		/// <summary>
		/// Updates the ignored warning IDs.
		/// </summary>
		/// <param name="idsToProcess">The ids to process.</param>
		public void UpdateIgnoredWarningIDs(List<string> idsToProcess)
		{
			// Null or empty input does nothing and raises no event.
			if((idsToProcess == null) || (!idsToProcess.Any()))
			{
				return;
			}
			
			// 2 actions to perform: add all ids not already in the list and remove all the ids from the list which are in idsToProcess
			List<string> toAdd = idsToProcess.Except(_ignoredWarningIDs).ToList();
			// Materialized before removing, since Intersect enumerates the set lazily.
			foreach(string toRemove in idsToProcess.Intersect(_ignoredWarningIDs).ToList())
			{
				_ignoredWarningIDs.Remove(toRemove);
			}
			_ignoredWarningIDs.AddRange(toAdd);

			// Now update all existing warning messages in the list of correctable messages with the new information
			UpdateIsIgnoredFlags();
			IgnoredWarningIDsChanged.RaiseEvent(this);
		}
		#endregion
		

		#region Class Private Methods
		/// <summary>
		/// Write's all ignored warning IDs to the xml stream using the serializer passed in. The serializer
		/// can write it's data to a text xml stream, or a binary xml stream, depending on the type of
		/// serializer passed in. 
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		internal void SerializeIgnoredWarningIDs(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("IgnoredWarnings");
			// Sorted so the saved XML keeps the same order between saves.
			foreach(string toSerialize in _ignoredWarningIDs.OrderBy(s => s))
			{
				serializer.Writer.WriteStartElement("IgnoredWarning");
				serializer.Writer.WriteAttributeString("ID", toSerialize);
				serializer.Writer.WriteEndElement();
			}
			serializer.Writer.WriteEndElement();
		}
		
		
		/// <summary>
		/// Deserializes the ignored warnings.
		/// </summary>
		/// <param name="reader">The reader.</param>
		internal void DeserializeIgnoredWarnings(XmlReader reader)
		{
			// get sub element reader to limit influence on the passed in reader
			using(XmlReader subReader = reader.GetSubtreeReader())
			{
				// walk the data for suppressed warnings.
				while(subReader.ReadNext())
				{
					if(subReader.LocalName == "IgnoredWarning")
					{
						// IDs are added to the existing set, not replacing it; a repeated ID is
						// stored once.
						_ignoredWarningIDs.Add(subReader.GetAttribute("ID"));
					}
				}
			}
		}


		/// <summary>
		/// Starts dispatching messages dispatched with a call to DispatchNormalMessage (which are the only messages capable of this mechanism)
		/// as one big single message. It adds all messages dispatched to a log message and will dispatch this message as one
		/// single message when ended with the call to <see cref="EndLargeLogSession"/>
		/// </summary>
		private void BeginLargeLogSession()
		{
			_inLargeLogSession = true;
			// Clears anything left in the buffer from an earlier session.
			_largeLogSessionBuffer.Clear();
		}


		/// <summary>
		/// Dispatches the msg dispatched with a call to DispatchNormalMessage as one single large message..
		/// </summary>
		private void EndLargeLogSession()
		{
			// Reset before dispatching, otherwise the combined message would just go back into the
			// buffer.
			_inLargeLogSession = false;
			// The buffered text goes through as messageText with no args.
			DispatchNormalMessage(string.Empty, _largeLogSessionBuffer.ToString());
			_largeLogSessionBuffer.Clear();
		}


		/// <summary>
		/// Tags the message with all currently active tags.
		/// </summary>
		/// <param name="message">The message.</param>
		private void TagMessage(Message message)
		{
			// A message that already carries tags keeps them and gets no active tags added.
			if((message == null) || (message.TagCount > 0))
			{
				return;
			}
			
			lock(_semaphore)
			{
				foreach(string tag in _activeTags)
				{
					message.AddTag(tag);
				}
			}
		}


		/// <summary>
		/// Updates the is ignored flags for all warning messages which are currently defined to have ignored warning IDs.
		/// </summary>
		private void UpdateIsIgnoredFlags()
		{
			lock(_semaphore)
			{
				// Copied with ToList so the flags can be set while the list itself is left
				// unchanged.
				foreach(WarningMessage toUpdate in _correctableMessages.OfType<WarningMessage>().ToList())
				{
					toUpdate.IsIgnored = _ignoredWarningIDs.Contains(toUpdate.ID);
				}
			}
		}
		
		
		/// <summary>
		/// Checks if toPerform is not null and if so, it performs it either in the thread this instance was constructed in (if _syncContext is not null),
		/// or it performs it right away.
		/// </summary>
		/// <param name="toPerform">The action to perform.</param>
		private void PerformActionOnProperContext(System.Action toPerform)
		{
			if(toPerform == null)
			{
				return;
			}

			// With no context the action runs synchronously on the caller's thread.
			if(_syncContext == null)
			{
				// no synchro context, perform right away
				toPerform();
			}
			else
			{
				// sync based, perform in correct context
				System.Threading.SendOrPostCallback c = delegate(object x)
				{
					toPerform();
				};
				// Post is asynchronous, so dispatch returns before the action runs and ordering
				// follows the context's queue.
				_syncContext.Post(c, null);
			}
		}


		/// <summary>
		/// Dispatches the log node as normal message.
		/// </summary>
		/// <param name="toDispatch">To dispatch.</param>
		/// <param name="source">The source.</param>
		/// <param name="indentLevel">Level of the indent.</param>
		private void DispatchLogNodeAsNormalMessage(LogNode toDispatch, string source, int indentLevel)
		{
			// Indents two spaces per level, e.g. level 3 gives six leading spaces; Error nodes are
			// flagged as containing error information and every line is verbose.
			this.DispatchNormalMessage(source, "{0}{1}", ((LogNodeType)toDispatch.NodeType == LogNodeType.Error), 
									   true, new string(' ', 2 * indentLevel), toDispatch.Description);
			System.Collections.ArrayList subNodesSorted = new System.Collections.ArrayList(toDispatch.Nodes.Values);
			if(subNodesSorted.Count > 0)
			{
				// sort based on creationTime
				subNodesSorted.Sort(new LogNodeCreationTimeComparer());
				foreach(LogNode subNode in subNodesSorted)
				{
					DispatchLogNodeAsNormalMessage(subNode, source, indentLevel + 1);
				}
			}
		}
		#endregion


		#region Event Handlers
		private void _correctableMessages_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			CorrectableMessageListChanged.RaiseEvent(this, e);
		}
		#endregion
	}
}
