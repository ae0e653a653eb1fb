// Stand-in for ActiproSoftware's SyntaxEditor languages (SyntaxLanguage, lexical states and pattern groups, highlighting
// styles, triggers; the Addons' dynamic, C#, VB, XML and plain-text languages, the XML schema resolver and the .NET
// type/member drop-down bar), built on Windows Forms. A language only holds its settings (a dynamic language can be read
// from a definition file in the stand-in's own XML form, see LoadFromXml): there is no lexer or highlighting engine, so
// an editor shows any language as plain text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Schema;
using ActiproSoftware.ComponentModel;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>The language of a document.</summary>
	public abstract class SyntaxLanguage
	{
		protected SyntaxLanguage()
		{
			this.ErrorDisplayEnabled = true;
		}

		public bool ErrorDisplayEnabled { get; set; }
	}


	/// <summary>A state of a language's lexer, with the states that can start inside it.</summary>
	public class LexicalState
	{
		public LexicalState(string key)
		{
			this.Key = key;
			this.ChildLexicalStates = new LexicalStateCollection();
		}

		public string Key { get; private set; }
		public LexicalStateCollection ChildLexicalStates { get; private set; }
	}


	public class LexicalStateCollection : Collection<LexicalState>
	{
		/// <summary>Returns the state with the key given, or null.</summary>
		public LexicalState this[string key]
		{
			get { return this.FirstOrDefault(s => s.Key == key); }
		}

		public bool Contains(string key)
		{
			return this[key] != null;
		}
	}


	public enum LexicalPatternType
	{
		Explicit,
		RegularExpression
	}


	public class LexicalPattern
	{
		public LexicalPattern(string pattern)
		{
			this.Pattern = pattern;
		}

		public string Pattern { get; private set; }
	}


	/// <summary>Patterns that give tokens of one key and highlighting style.</summary>
	public class LexicalPatternGroup : Collection<LexicalPattern>
	{
		public LexicalPatternGroup(LexicalPatternType patternType, string tokenKey, HighlightingStyle highlightingStyle, string pattern)
			: this(patternType, tokenKey, highlightingStyle, pattern, null)
		{
		}

		public LexicalPatternGroup(LexicalPatternType patternType, string tokenKey, HighlightingStyle highlightingStyle, string pattern, string lookAheadPattern)
		{
			this.PatternType = patternType;
			this.TokenKey = tokenKey;
			this.HighlightingStyle = highlightingStyle;
			this.LookAheadPattern = lookAheadPattern;
			Add(new LexicalPattern(pattern));
		}

		public LexicalPatternType PatternType { get; private set; }
		public string TokenKey { get; private set; }
		public HighlightingStyle HighlightingStyle { get; private set; }
		public string LookAheadPattern { get; private set; }
	}


	public enum HighlightingStyleLineStyle
	{
		None,
		Solid
	}


	/// <summary>Colours and font style for text of a kind; kept only.</summary>
	public class HighlightingStyle
	{
		public HighlightingStyle(string key, string name, Color foreColor, Color backColor, bool bold, bool italic, HighlightingStyleLineStyle underlineStyle)
		{
			this.Key = key;
			this.Name = name;
			this.ForeColor = foreColor;
			this.BackColor = backColor;
			this.Bold = bold;
			this.Italic = italic;
			this.UnderlineStyle = underlineStyle;
		}

		public string Key { get; private set; }
		public string Name { get; private set; }
		public Color ForeColor { get; private set; }
		public Color BackColor { get; private set; }
		public bool Bold { get; private set; }
		public bool Italic { get; private set; }
		public HighlightingStyleLineStyle UnderlineStyle { get; private set; }
	}


	public class HighlightingStyleCollection : Collection<HighlightingStyle>
	{
		/// <summary>Returns the style with the key given, or null.</summary>
		public HighlightingStyle this[string key]
		{
			get { return this.FirstOrDefault(s => s.Key == key); }
		}
	}


	/// <summary>An action of a language started by typing; kept only.</summary>
	public abstract class Trigger
	{
		protected Trigger(string key, bool allowInReadOnlyMode)
		{
			this.Key = key;
			this.AllowInReadOnlyMode = allowInReadOnlyMode;
		}

		public string Key { get; private set; }
		public bool AllowInReadOnlyMode { get; private set; }
	}


	/// <summary>A trigger started by typing a character in one of the valid lexical states.</summary>
	public class KeyPressTrigger : Trigger
	{
		public KeyPressTrigger(string key, bool allowInReadOnlyMode, char character) : base(key, allowInReadOnlyMode)
		{
			this.Character = character;
			this.ValidLexicalStates = new LexicalStateCollection();
		}

		public char Character { get; private set; }
		public LexicalStateCollection ValidLexicalStates { get; private set; }
	}
}


namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
	/// <summary>A language defined by its lexical states, highlighting styles, triggers and properties.</summary>
	public class DynamicSyntaxLanguage : SyntaxLanguage
	{
		public DynamicSyntaxLanguage()
		{
			this.Properties = new PropertyCollection();
			this.HighlightingStyles = new HighlightingStyleCollection();
			this.LexicalStates = new LexicalStateCollection();
			this.Triggers = new List<Trigger>();
		}

		/// <summary>Reads a language from a definition file. Its root element DynamicSyntaxLanguage (attribute BackColor) holds, in
		/// this order: Property elements (Key, Value); HighlightingStyle elements (Key, Name, ForeColor, BackColor, Bold, Italic,
		/// UnderlineStyle); LexicalState elements (Key, DefaultTokenKey, DefaultHighlightingStyle, LexicalStateTransitionLexicalState)
		/// holding LexicalScope elements, each with a StartLexicalPatternGroup and an EndLexicalPatternGroup element (PatternType,
		/// TokenKey, HighlightingStyle, Pattern, LookAheadPattern), and ChildLexicalState elements (Key); KeyPressTrigger elements
		/// (Key, AllowInReadOnlyMode, Character) holding ValidLexicalState elements (Key). Styles and states are named by their key,
		/// colours as HTML colours.</summary>
		public static DynamicSyntaxLanguage LoadFromXml(string definitionFilename)
		{
			XElement root = XDocument.Load(definitionFilename).Root;
			var language = new DynamicSyntaxLanguage();
			language.BackColor = ReadColor(root, "BackColor");
			foreach(XElement element in root.Elements("Property"))
			{
				language.Properties.Add(new Property((string)element.Attribute("Key"), (string)element.Attribute("Value")));
			}
			foreach(XElement element in root.Elements("HighlightingStyle"))
			{
				language.HighlightingStyles.Add(new HighlightingStyle((string)element.Attribute("Key"), (string)element.Attribute("Name"),
						ReadColor(element, "ForeColor"), ReadColor(element, "BackColor"), (bool?)element.Attribute("Bold") ?? false,
						(bool?)element.Attribute("Italic") ?? false, ReadEnum(element, "UnderlineStyle", HighlightingStyleLineStyle.None)));
			}
			foreach(XElement element in root.Elements("LexicalState"))
			{
				language.LexicalStates.Add(new DynamicLexicalState((string)element.Attribute("Key")));
			}
			// states name each other, so they are filled in once all of them exist.
			foreach(XElement element in root.Elements("LexicalState"))
			{
				var state = (DynamicLexicalState)language.LexicalStates[(string)element.Attribute("Key")];
				state.DefaultTokenKey = (string)element.Attribute("DefaultTokenKey");
				state.DefaultHighlightingStyle = language.HighlightingStyles[(string)element.Attribute("DefaultHighlightingStyle")];
				state.LexicalStateTransitionLexicalState = language.LexicalStates[(string)element.Attribute("LexicalStateTransitionLexicalState")];
				foreach(XElement scopeElement in element.Elements("LexicalScope"))
				{
					var scope = new DynamicLexicalScope();
					scope.StartLexicalPatternGroup = ReadPatternGroup(language, scopeElement.Element("StartLexicalPatternGroup"));
					scope.EndLexicalPatternGroup = ReadPatternGroup(language, scopeElement.Element("EndLexicalPatternGroup"));
					state.LexicalScopes.Add(scope);
				}
				AddStates(language, element.Elements("ChildLexicalState"), state.ChildLexicalStates);
			}
			foreach(XElement element in root.Elements("KeyPressTrigger"))
			{
				var trigger = new KeyPressTrigger((string)element.Attribute("Key"), (bool?)element.Attribute("AllowInReadOnlyMode") ?? false,
						((string)element.Attribute("Character"))[0]);
				AddStates(language, element.Elements("ValidLexicalState"), trigger.ValidLexicalStates);
				language.Triggers.Add(trigger);
			}
			return language;
		}

		private static LexicalPatternGroup ReadPatternGroup(DynamicSyntaxLanguage language, XElement element)
		{
			if(element == null)
			{
				return null;
			}
			return new LexicalPatternGroup(ReadEnum(element, "PatternType", LexicalPatternType.Explicit), (string)element.Attribute("TokenKey"),
					language.HighlightingStyles[(string)element.Attribute("HighlightingStyle")], (string)element.Attribute("Pattern"),
					(string)element.Attribute("LookAheadPattern"));
		}

		private static void AddStates(DynamicSyntaxLanguage language, IEnumerable<XElement> keyElements, LexicalStateCollection toFill)
		{
			foreach(XElement keyElement in keyElements)
			{
				LexicalState state = language.LexicalStates[(string)keyElement.Attribute("Key")];
				if(state != null)
				{
					toFill.Add(state);
				}
			}
		}

		private static Color ReadColor(XElement element, string attributeName)
		{
			string value = (string)element.Attribute(attributeName);
			return string.IsNullOrEmpty(value) ? Color.Empty : ColorTranslator.FromHtml(value);
		}

		private static TEnum ReadEnum<TEnum>(XElement element, string attributeName, TEnum defaultValue) where TEnum : struct
		{
			string value = (string)element.Attribute(attributeName);
			return string.IsNullOrEmpty(value) ? defaultValue : (TEnum)Enum.Parse(typeof(TEnum), value);
		}

		public PropertyCollection Properties { get; private set; }
		public HighlightingStyleCollection HighlightingStyles { get; private set; }
		public LexicalStateCollection LexicalStates { get; private set; }
		public List<Trigger> Triggers { get; private set; }
		public Color BackColor { get; set; }
		public bool IsUpdating { get; set; }
	}


	public class DynamicLexicalState : LexicalState
	{
		public DynamicLexicalState(string key) : base(key)
		{
			this.LexicalScopes = new List<DynamicLexicalScope>();
		}

		public string DefaultTokenKey { get; set; }
		public HighlightingStyle DefaultHighlightingStyle { get; set; }
		/// <summary>The state the text inside this state's scopes is in.</summary>
		public LexicalState LexicalStateTransitionLexicalState { get; set; }
		public List<DynamicLexicalScope> LexicalScopes { get; private set; }
	}


	/// <summary>The patterns that start and end a lexical state.</summary>
	public class DynamicLexicalScope
	{
		public LexicalPatternGroup StartLexicalPatternGroup { get; set; }
		public LexicalPatternGroup EndLexicalPatternGroup { get; set; }
	}
}


namespace ActiproSoftware.SyntaxEditor.Addons.CSharp
{
	public class CSharpSyntaxLanguage : SyntaxLanguage
	{
	}
}


namespace ActiproSoftware.SyntaxEditor.Addons.VB
{
	public class VBSyntaxLanguage : SyntaxLanguage
	{
	}
}


namespace ActiproSoftware.SyntaxEditor.Addons.PlainText
{
	public class PlainTextSyntaxLanguage : SyntaxLanguage
	{
	}
}


namespace ActiproSoftware.SyntaxEditor.Addons.Xml
{
	public class XmlSyntaxLanguage : SyntaxLanguage
	{
	}


	/// <summary>Language data of an XML document: the schemas of the namespaces it uses; kept only.</summary>
	public class XmlSchemaResolver
	{
		private XmlSchemaSet _schemaSet;

		public void LoadSchemaSet(XmlSchemaSet schemaSet)
		{
			_schemaSet = schemaSet;
		}
	}
}


namespace ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom
{
	/// <summary>The type/member drop-down bar above a .NET code editor. Without a code model it lists nothing: a plain bar.</summary>
	public class TypeMemberDropDownList : Control
	{
		public SyntaxEditor SyntaxEditor { get; set; }
	}
}
