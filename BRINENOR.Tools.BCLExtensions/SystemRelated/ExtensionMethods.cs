using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace BRINENOR.Tools.BCLExtensions.SystemRelated
{
	/// <summary>
	/// Extension methods for System types: events, strings and types.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Raises the event with the handler specified and empty event arguments, if the handler isn't null.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="sender">The sender.</param>
		public static void RaiseEvent(this EventHandler handler, object sender)
		{
			handler?.Invoke(sender, EventArgs.Empty);
		}


		/// <summary>
		/// Raises the event with the handler and event arguments specified, if the handler isn't null.
		/// </summary>
		/// <typeparam name="TEventArgs">The type of the event arguments.</typeparam>
		/// <param name="handler">The handler.</param>
		/// <param name="sender">The sender.</param>
		/// <param name="arguments">The event arguments.</param>
		public static void RaiseEvent<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs arguments)
		{
			handler?.Invoke(sender, arguments);
		}


		/// <summary>
		/// Raises the PropertyChanged event for the property specified with the handler specified, if the handler isn't null.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="sender">The sender.</param>
		/// <param name="propertyName">Name of the property which changed.</param>
		public static void RaiseEvent(this PropertyChangedEventHandler handler, object sender, string propertyName)
		{
			handler?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
		}


		/// <summary>
		/// Formats the string with the arguments specified, like string.Format.
		/// </summary>
		/// <param name="format">The format string.</param>
		/// <param name="arguments">The arguments.</param>
		public static string AsFormatted(this string format, params object[] arguments)
		{
			return string.Format(CultureInfo.CurrentCulture, format, arguments);
		}


		/// <summary>
		/// Formats the string with the arguments specified, like string.Format. Same as AsFormatted.
		/// </summary>
		/// <param name="format">The format string.</param>
		/// <param name="arguments">The arguments.</param>
		public static string FormatString(this string format, params object[] arguments)
		{
			return format.AsFormatted(arguments);
		}


		/// <summary>
		/// Gets the full name of the type, without assembly information in the names of generic arguments (e.g. System.Collections.Generic.List`1[System.String]).
		/// </summary>
		/// <param name="toProcess">The type.</param>
		public static string GetFullTypeName(this Type toProcess)
		{
			if(toProcess == null)
			{
				return string.Empty;
			}
			if(!toProcess.IsGenericType || toProcess.IsGenericTypeDefinition)
			{
				return toProcess.FullName ?? toProcess.Name;
			}
			var genericDefinition = toProcess.GetGenericTypeDefinition();
			var argumentNames = Array.ConvertAll(toProcess.GetGenericArguments(), a => a.GetFullTypeName());
			return string.Format("{0}[{1}]", genericDefinition.FullName, string.Join(",", argumentNames));
		}


		/// <summary>
		/// Gets the default value of the type: null for reference types, the zero value for value types.
		/// </summary>
		/// <param name="toProcess">The type.</param>
		/// <param name="emptyStringForString">If true, an empty string is returned for System.String instead of null.</param>
		public static object GetDefaultValue(this Type toProcess, bool emptyStringForString)
		{
			if(toProcess == null)
			{
				return null;
			}
			if(toProcess == typeof(string))
			{
				return emptyStringForString ? string.Empty : null;
			}
			return toProcess.IsValueType ? Activator.CreateInstance(toProcess) : null;
		}


		/// <summary>
		/// Creates a new list with the values of the sequence; a null sequence gives an empty list.
		/// </summary>
		/// <param name="source">The sequence.</param>
		public static List<T> ToListSafe<T>(this IEnumerable<T> source)
		{
			return source == null ? new List<T>() : new List<T>(source);
		}
	}
}
