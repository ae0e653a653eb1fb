using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Abstract base for all Message classes.
	/// </summary>
	public abstract class Message : INotifyPropertyChanged
	{
		private string _messageText;
		private HashSet<string> _tags;

		/// <summary>
		/// Internal, so only code in this assembly can subscribe.
		/// </summary>
		internal event EventHandler Handled;
		public event PropertyChangedEventHandler PropertyChanged;

		#region Class Initializer

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="typeOfMessage">Type of the message.</param>
		/// <param name="messageText">Message text</param>
		/// <param name="messageTextArgs">Args used with text</param>
		/// <param name="source">Source</param>
		protected Message(MessageType typeOfMessage, string source, string messageText, params object[] messageTextArgs)
		{
			this.TypeOfMessage = typeOfMessage;
			// Formats only when arguments are given, so text without arguments may hold literal
			// braces that string.Format would reject. With arguments, the text must be a valid
			// format string: "Table {0} missing" with "Orders" gives "Table Orders missing". A
			// null argument array throws here.
			_messageText = messageTextArgs.Length==0 ? messageText : string.Format(messageText, messageTextArgs);
			this.Source = source;
			// Local time, not UTC.
			this.CreatedOn = DateTime.Now;
			_tags = new HashSet<string>();
		}
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets the type of the message.
		/// </summary>
		public MessageType TypeOfMessage { get; private set; }

		/// <summary>
		/// Gets the message text.
		/// </summary>
		public virtual string MessageText { get { return _messageText; } }

		/// <summary>
		/// Gets the source.
		/// </summary>
		public string Source { get; private set; }

		/// <summary>
		/// Gets the created on.
		/// </summary>
		public DateTime CreatedOn { get; private set; }

		/// <summary>
		/// Gets the type of the message as int.
		/// </summary>
		public int TypeOfMessageAsInt { get { return (int)this.TypeOfMessage; } }

		/// <summary>
		/// Gets the tag count.
		/// </summary>
		public int TagCount => _tags.Count;

		#endregion

		#region Public methods
		/// <summary>
		/// Adds the tag.
		/// </summary>
		/// <param name="tag">The tag.</param>
		public void AddTag(string tag)
		{
			// Null and empty tags are ignored, and duplicates collapse, so TagCount counts
			// distinct tags.
			if(!string.IsNullOrEmpty(tag))
			{
				_tags.Add(tag);
			}
		}


		/// <summary>
		/// Determines whether this instance has at least one of the specified tags.
		/// </summary>
		/// <param name="tags">The tags.</param>
		/// <returns>
		///   <c>true</c> if this instance has one of the specified tags; otherwise, <c>false</c>.
		/// </returns>
		public bool HasTags(IEnumerable<string> tags)
		{
			// True when at least one given tag is present, compared case-sensitively. An empty
			// sequence gives false, and a null sequence throws.
			return _tags.Intersect(tags).Any();
		}
		#endregion
		
		#region Protected and private methods
		
		/// <summary>
		/// Called when the property with the name propertyName is changed.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged.RaiseEvent(this, propertyName);
		}

		/// <summary>
		/// Called when the message is handled
		/// </summary>
		protected void OnHandled()
		{
			this.Handled.RaiseEvent(this);
		}
		#endregion
	}
}
