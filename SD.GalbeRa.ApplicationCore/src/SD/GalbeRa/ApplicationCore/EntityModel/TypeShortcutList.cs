using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Net;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

using SD.GalbeRa.ApplicationCore.WorkBroker;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.Core.Exceptions;
namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Specific List subclass for TypeShortcut elements
	/// </summary>
	public class TypeShortcutList : List<TypeShortcut>
	{
		/// <summary>
		/// Adds a new TypeShortcut to this list.
		/// </summary>
		/// <param name="toAdd">To add.</param>
		public void AddNewCustomTypeShortcut(TypeShortcut toAdd)
		{
			// Null input and system shortcuts are ignored, so this only ever adds user-defined
			// shortcuts.
			if(toAdd == null || toAdd.IsSystemTypeShortcut)
			{
				return;
			}
			// Uniqueness is by ID, not by shortcut name; a second instance with an ID already
			// present is silently dropped.
			if(this.All(ts => ts.ID != toAdd.ID))
			{
				// adding the instance, isn't in yet:
				this.Add(toAdd);
			}
		}


		/// <summary>
		/// Manages the type shortcuts. The provided type shortcuts which are non system ones will be used to update the current ones in this list. Current ones not in the new set will be removed, new ones will
		/// be added. 
		/// </summary>
		/// <param name="updatedTypeShortcuts">The updated or new type shortcuts.</param>
		/// <param name="workItemQueuerFunc">The function to queue work items to update the change propagator.</param>
		public void ManageTypeShortcuts(IEnumerable<TypeShortcut> updatedTypeShortcuts, Action<WorkItemBase> workItemQueuerFunc)
		{
			// System shortcuts are never removed or updated here; only the custom ones take part
			// in the comparison.
			var customTypeShortcuts = this.Where(tcs => !tcs.IsSystemTypeShortcut).ToList();
			// first see which ones will remain
			var removed = customTypeShortcuts.Where(ctcs => !updatedTypeShortcuts.Select(utsc => utsc.ID).Contains(ctcs.ID)).ToList();
			foreach(var toRemove in removed)
			{
				// The removed item is also taken out of the working copy so the later ID
				// dictionary holds only survivors.
				this.Remove(toRemove);
				customTypeShortcuts.Remove(toRemove);
				toRemove.MarkAsRemoved();
			}
			// Materialized once so the input is not enumerated repeatedly by the checks below.
			var updatedTypeShortcutsList = updatedTypeShortcuts as IList<TypeShortcut> ?? updatedTypeShortcuts.ToList();
			// add the new ones
			var added = updatedTypeShortcutsList.Where(ctcs => !customTypeShortcuts.Select(etsc => etsc.ID).Contains(ctcs.ID)).ToList();
			// Added entries are the passed-in instances themselves, not copies; they get no change
			// propagator work item.
			this.AddRange(added);
			foreach(var a in added)
			{
				// remove them from the list for which we know they are existing ones
				customTypeShortcuts.Remove(a);
			}
			// for the remains in the custom one list, update the values with the values passed in, after the check on ID, in case the names are merely switched
			var currents = customTypeShortcuts.ToDictionary(tcs => tcs.ID);
			// Matching is by ID, so two shortcuts whose names were swapped keep their identity and
			// just receive each other's values.
			foreach(var updated in updatedTypeShortcutsList)
			{
				var current = currents.GetValue(updated.ID);
				if(current != null)
				{
					current.Shortcut = updated.Shortcut;
					current.RepresentedType = updated.RepresentedType;
					current.DefaultLength = updated.DefaultLength;
					current.DefaultPrecision = updated.DefaultPrecision;
					current.DefaultScale = updated.DefaultScale;
					// Every remaining entry queues a work item, even when none of its values
					// differ.
					current.SetDefaultsPerDriver(updated.DefaultValuesPerDriverID);

					workItemQueuerFunc(current.GetChangePropagatorWorkItem());
				}
			}
		}

		
		/// <summary>
		/// Serializes to writer.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		internal void SerializeToWriter(SD.GalbeRa.Core.ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("TypeShortcuts");
			// Only custom shortcuts are written; system ones are rebuilt by
			// FillDefaultTypeShortcuts, so saving them would duplicate entries on load. Sorting
			// keeps the output stable between saves.
			foreach(var ts in this.Where(tsc => !tsc.IsSystemTypeShortcut).OrderBy(sc => sc.Shortcut, ApplicationUtils.GetNameOrderingComparer()))
			{
				ts.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes the list of two pass type shortcuts
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="typeConverterCoreTypes">The type converter core types.</param>
		internal void DeserializeTypeShortcuts(XmlReader reader, Dictionary<string, Type> typeConverterCoreTypes)
		{
			reader.PrepareReaderForFirstRead();
			var xmlInfo = reader.GetXmlSourceInfoForCurrentElement();
			// Create a dictionary based on the current shortcuts. 
			var shortcuts = this.ToDictionary(tsc => tsc.Shortcut.ToLowerInvariant());
			
			using(XmlReader subTreeReader = reader.GetSubtreeReader())
			{
				try
				{
					// Any failure inside the loop, including one from the element's own
					// deserialization, is rethrown with the source position of the list element.
					while(subTreeReader.ReadNext())
					{
						var toAdd = new TypeShortcut();
						toAdd.DeserializeFromReader(subTreeReader, typeConverterCoreTypes);
						// there can be a double definition of a shortcut, performed by the sample provider for example. Check if we already have one. If so, the first one is kept.
						if(!shortcuts.ContainsKey(toAdd.Shortcut.ToLowerInvariant()))
						{
							// The dictionary is updated too, so a later duplicate in the same
							// stream is also skipped.
							this.Add(toAdd);
							shortcuts.Add(toAdd.Shortcut.ToLowerInvariant(), toAdd);
						}
					}
				}
				catch(Exception ex)
				{
					throw new Core.Exceptions.XmlReadException(ex, xmlInfo);
				}
			}
		}

	
		/// <summary>
		/// Auto-adds type shortcuts for .NET types, passed in. Calls the continuation with the list of type shortcuts to add to the model, the new type shortcut list, when done
		/// </summary>
		/// <param name="netTypesFound">The net types found.</param>
		/// <param name="continuationFunc">The continuation func.</param>
		internal void AutoAddTypeShortcutsForNETTypes(IEnumerable<Type> netTypesFound, Action<List<TypeShortcut>> continuationFunc)
		{
			// A null input returns without calling the continuation.
			if(netTypesFound == null)
			{
				return;
			}
			// Names of system and custom shortcuts are both reserved, so generated names never
			// collide with either.
			var existingShortcuts = new HashSet<string>(this.Select(tcs => tcs.Shortcut));
			// Types that already have a shortcut, system or custom, are skipped. Except also
			// removes duplicate types in the input.
			var typesToAdd = netTypesFound.Except(this.Select(tcs => tcs.RepresentedType));
			List<TypeShortcut> currentShortcuts = this.Where(tcs => !tcs.IsSystemTypeShortcut).ToList();
			foreach(var t in typesToAdd)
			{
				var tempName = t.Name;
				var copyCount = 1;
				// Appends 1, 2, ... until the name is free. For example, with "Foo" and "Foo1"
				// taken, the result is "Foo2".
				while(existingShortcuts.Contains(tempName))
				{
					tempName = t.Name + copyCount.ToString();
					copyCount++;
				}
				existingShortcuts.Add(tempName);
				// New shortcuts go only into the list handed to the continuation. This list is
				// left unchanged here; the caller applies it, for example through
				// ManageTypeShortcuts.
				currentShortcuts.Add(new TypeShortcut(tempName, t, false));
			}

			continuationFunc(currentShortcuts);
		}


		/// <summary>
		/// Fills the default type shortcuts.
		/// </summary>
		internal void FillDefaultTypeShortcuts()
		{
			// this method fills the Type components with the system TypeShortcuts
			this.Add(new TypeShortcut("biginteger", typeof(System.Numerics.BigInteger), true));
			this.Add(new TypeShortcut("bool", typeof(System.Boolean), true));
			this.Add(new TypeShortcut("byte", typeof(System.Byte), true));
			this.Add(new TypeShortcut("byte[]", typeof(System.Byte[]), true) { DefaultLength = ApplicationConstants.DefaultByteArrayTypeLength });
			this.Add(new TypeShortcut("char", typeof(System.Char), true));
			this.Add(new TypeShortcut("datetime", typeof(System.DateTime), true));
			this.Add(new TypeShortcut("datetimeoffset", typeof(System.DateTimeOffset), true));
			this.Add(new TypeShortcut("decimal", typeof(System.Decimal), true) { DefaultPrecision = ApplicationConstants.DefaultDecimalPrecision, DefaultScale = ApplicationConstants.DefaultDecimalScale });
			this.Add(new TypeShortcut("double", typeof(System.Double), true));
			this.Add(new TypeShortcut("guid", typeof(System.Guid), true));
			this.Add(new TypeShortcut("int", typeof(System.Int32), true));
			this.Add(new TypeShortcut("ipaddress", typeof(IPAddress), true));
			this.Add(new TypeShortcut("long", typeof(System.Int64), true));
			this.Add(new TypeShortcut("object", typeof(System.Object), true));
			this.Add(new TypeShortcut("sbyte", typeof(System.SByte), true));
			this.Add(new TypeShortcut("short", typeof(System.Int16), true));
			this.Add(new TypeShortcut("single", typeof(System.Single), true));
			this.Add(new TypeShortcut("string", typeof(System.String), true) { DefaultLength = ApplicationConstants.DefaultStringTypeLength });
			this.Add(new TypeShortcut("timespan", typeof(System.TimeSpan), true));
			this.Add(new TypeShortcut("uint", typeof(System.UInt32), true));
			this.Add(new TypeShortcut("ushort", typeof(System.UInt16), true));
			this.Add(new TypeShortcut("ulong", typeof(System.UInt64), true));
			this.Add(new TypeShortcut("geometry", typeof(DBDriverCore.SpatialGeometry), true));
			this.Add(new TypeShortcut("geometrycollection", typeof(DBDriverCore.SpatialGeometryCollection), true));
			this.Add(new TypeShortcut("geography", typeof(DBDriverCore.SpatialGeography), true));
			this.Add(new TypeShortcut("linestring", typeof(DBDriverCore.SpatialLineString), true));
			this.Add(new TypeShortcut("multilinestring", typeof(DBDriverCore.SpatialMultiLineString), true));
			this.Add(new TypeShortcut("multipoint", typeof(DBDriverCore.SpatialMultiPoint), true));
			this.Add(new TypeShortcut("multipolygon", typeof(DBDriverCore.SpatialMultiPolygon), true));
			this.Add(new TypeShortcut("point", typeof(DBDriverCore.SpatialPoint), true));
			this.Add(new TypeShortcut("polygon", typeof(DBDriverCore.SpatialPolygon), true));
		}
	}
}
